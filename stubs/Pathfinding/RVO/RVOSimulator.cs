// Stand-in for the A* Pathfinding Project's RVOSimulator (local avoidance): a scene component whose
// presence is reported through RVOSimulator.active, and which sets the movement plane of the
// RVOControllers. No avoidance is simulated.
using UnityEngine;

namespace Pathfinding.RVO
{
    public class RVOSimulator : MonoBehaviour
    {
        public static RVOSimulator active { get; private set; }

        public MovementPlane movementPlane = MovementPlane.XZ;

        void Awake()
        {
            active = this;
        }

        void OnDestroy()
        {
            if (active == this)
                active = null;
        }
    }
}
