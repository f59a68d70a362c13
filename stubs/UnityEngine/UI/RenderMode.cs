// Stand-in for UnityEngine's RenderMode (the engine is not available here): how a Canvas is placed:
// over the screen, in front of a camera, or in the world.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace,
    }
}
