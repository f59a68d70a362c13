// Stand-in for the A* Pathfinding Project's FunnelModifier: a component beside a Seeker that
// straightens the seeker's paths through the graph's funnel of nodes. With no navigation graph
// here the seeker's paths are already straight lines, so there is nothing for it to change.
using UnityEngine;

namespace Pathfinding
{
    public class FunnelModifier : MonoBehaviour
    {
    }
}
