// Stand-in for UnityEngine.UI.Image (the engine is not available here): a UI picture; its color and
// fades are those of Graphic, and nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
    }
}
