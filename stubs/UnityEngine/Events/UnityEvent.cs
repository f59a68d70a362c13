// Stand-in for UnityEngine.Events.UnityEvent (the engine is not available here): a list of
// listeners that Invoke calls in the order they were added. A listener added or removed while the
// event is running takes effect from the next Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (var call in _listeners.ToArray())
                call();
        }
    }
}
