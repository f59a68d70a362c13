namespace Zensator.Game
{
    /// <summary>
    /// Why an animator's frame events switch to another action (SetChangeFrameEventActionName).
    /// </summary>
    public enum eChangeFrameEventMsg
    {
        CFEM_USE_SKILL = 1,
    }
}
