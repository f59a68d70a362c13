// Stand-in for UnityEngine.Events.UnityAction (the engine is not available here): a listener with
// no arguments or one.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
