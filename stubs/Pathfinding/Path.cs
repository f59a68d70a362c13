// Stand-in for the A* Pathfinding Project's Path (the package is not available here): the result of
// a path request, its waypoints and whether it failed.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        /// <summary>Waypoints from the start point to the end point.</summary>
        public List<Vector3> vectorPath = new List<Vector3>();

        public bool error;
    }
}
