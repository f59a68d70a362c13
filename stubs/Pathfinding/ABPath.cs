// Stand-in for the A* Pathfinding Project's ABPath: a path from one point to another, the kind
// Seeker.StartPath asks for. It keeps the start point as the request gave it.
using UnityEngine;

namespace Pathfinding
{
    public class ABPath : Path
    {
        /// <summary>The start point of the request, before it was moved onto the graph.</summary>
        public Vector3 originalStartPoint;
    }
}
