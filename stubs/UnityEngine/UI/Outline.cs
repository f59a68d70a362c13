// Stand-in for UnityEngine.UI.Outline (the engine is not available here): a Shadow drawn on all four
// sides of the graphic; it is a Shadow, so GetComponents<Shadow> returns it too.
namespace UnityEngine.UI
{
    public class Outline : Shadow
    {
    }
}
