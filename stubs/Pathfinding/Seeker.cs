// Stand-in for the A* Pathfinding Project's Seeker (the package is not available here). There is no
// navigation graph, so a path is the straight line [start, end]. As with the real seeker the
// answer is not given at once: the callback runs in the seeker's next Update, and the path is done
// from then on. A new request replaces one still waiting, whose callback then never runs, and
// CancelCurrentPathRequest drops the waiting one the same way.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour
    {
        Path _pending;
        OnPathDelegate _pendingCallback;

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback = null)
        {
            var path = new ABPath { originalStartPoint = start };
            path.vectorPath.Add(start);
            path.vectorPath.Add(end);

            _pending = path;
            _pendingCallback = callback;
            return path;
        }

        /// <summary>Drops the request still waiting, if any; its callback never runs and the path fails.</summary>
        public void CancelCurrentPathRequest(bool pool = true)
        {
            if (_pending == null)
                return;

            _pending.error = true;
            _pending.done = true;
            _pending = null;
            _pendingCallback = null;
        }

        void Update()
        {
            if (_pending == null)
                return;

            Path path = _pending;
            OnPathDelegate callback = _pendingCallback;
            _pending = null;
            _pendingCallback = null;
            path.done = true;
            callback?.Invoke(path);
        }
    }
}
