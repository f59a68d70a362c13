// Stand-in for UnityEngine.Events.UnityAction (the engine is not available here): a listener with
// no arguments.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
