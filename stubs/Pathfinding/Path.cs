// Stand-in for the A* Pathfinding Project's Path (the package is not available here): the result of
// a path request, its waypoints and whether it failed. A path is done once its seeker has handed it
// to the callback. Users Claim a path while they hold it and Release it when done with it; the real
// package pools released paths, here a path only checks that each release matches a claim.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        readonly List<object> _claimed = new List<object>();
        internal bool done;

        /// <summary>Waypoints from the start point to the end point.</summary>
        public List<Vector3> vectorPath = new List<Vector3>();

        public bool error;

        public bool IsDone()
        {
            return done;
        }

        /// <summary>Marks the path as held by o, which must Release it later.</summary>
        public void Claim(object o)
        {
            if (o == null)
                throw new ArgumentNullException(nameof(o));
            if (_claimed.Contains(o))
                throw new ArgumentException("The path has already been claimed by this object", nameof(o));
            _claimed.Add(o);
        }

        public void Release(object o)
        {
            if (!_claimed.Remove(o))
                throw new ArgumentException("The path has not been claimed by this object", nameof(o));
        }
    }
}
