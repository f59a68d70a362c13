// Stand-in for the A* Pathfinding Project's Seeker (the package is not available here). There is no
// navigation graph, so a path is the straight line [start, end]. As with the real seeker the
// answer is not given at once: the callback runs in the seeker's next Update. A new request
// replaces one still waiting, whose callback then never runs.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        Path _pending;
        OnPathDelegate _pendingCallback;

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            var path = new Path();
            path.vectorPath.Add(start);
            path.vectorPath.Add(end);

            _pending = path;
            _pendingCallback = callback;
            return path;
        }

        void Update()
        {
            if (_pending == null)
                return;

            Path path = _pending;
            OnPathDelegate callback = _pendingCallback;
            _pending = null;
            _pendingCallback = null;
            callback?.Invoke(path);
        }
    }
}
