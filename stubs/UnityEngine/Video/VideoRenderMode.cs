// Stand-in for UnityEngine.Video.VideoRenderMode (the engine is not available here): where a
// VideoPlayer puts its frames.
namespace UnityEngine.Video
{
    public enum VideoRenderMode
    {
        CameraFarPlane,
        CameraNearPlane,
        RenderTexture,
        MaterialOverride,
        APIOnly,
    }
}
