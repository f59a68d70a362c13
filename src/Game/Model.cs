namespace Zensator.Game
{
    /// <summary>
    /// The character model of the C9 renderer, here only its face morphing targets
    /// (JAvatarRenderer.SetCharacterMorphing).
    /// </summary>
    public static class Model
    {
        public enum eMorphingParameters
        {
            EMP_EyeSizeLeftRight = 0,
            EMP_FaceOval,
            EMP_NoseTopWidth,
            EMP_ChinDent,
            EMP_Jaw,
            EMP_MouthSize2,
            EMP_MouthSize1,
            EMP_NoseSize1,
            EMP_NoseSize2,
        }
    }
}
