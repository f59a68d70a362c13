// Stand-in for the A* Pathfinding Project's IAstarAI (the package is not available here): the movement script of an
// agent, given where to go and whether to stop.
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        Vector3 destination { get; set; }
        bool isStopped { get; set; }
    }
}
