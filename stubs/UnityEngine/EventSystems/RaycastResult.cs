// Stand-in for UnityEngine.EventSystems.RaycastResult (the engine is not available here): one UI
// object under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
