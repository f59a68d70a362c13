// Stand-in for the A* Pathfinding Project's RVOController (the package is not available here). With
// no other agents to avoid, the movement it asks for is the straight step towards the target at
// the requested speed, kept in the movement plane and never past the target. A locked agent is
// an obstacle for the others and does not move.
using UnityEngine;

namespace Pathfinding.RVO
{
    public class RVOController : MonoBehaviour
    {
        Vector3 _target;
        float _speed;

        public bool locked;

        /// <summary>The simulator's plane, or XZ when there is no simulator.</summary>
        public MovementPlane movementPlane => RVOSimulator.active != null ? RVOSimulator.active.movementPlane : MovementPlane.XZ;

        public void SetTarget(Vector3 pos, float speed, float maxSpeed)
        {
            _target = pos;
            _speed = Mathf.Min(speed, maxSpeed);
        }

        public Vector3 CalculateMovementDelta(Vector3 position, float deltaTime)
        {
            if (locked)
                return Vector3.zero;

            Vector3 delta = _target - position;
            // Movement stays in the plane; the height above it is left alone.
            if (movementPlane == MovementPlane.XZ)
                delta.y = 0f;
            else
                delta.z = 0f;

            float step = _speed * deltaTime;
            float distance = delta.magnitude;
            if (distance <= step || distance <= 0f)
                return delta;
            return delta * (step / distance);
        }

        /// <summary>The step from the agent's own position.</summary>
        public Vector3 CalculateMovementDelta(float deltaTime)
        {
            return CalculateMovementDelta(transform.position, deltaTime);
        }

        /// <summary>A world-space vector as coordinates in the movement plane, dropping the height.</summary>
        public Vector2 To2D(Vector3 p)
        {
            if (movementPlane == MovementPlane.XZ)
                return new Vector2(p.x, p.z);
            return new Vector2(p.x, p.y);
        }

        /// <summary>A point of the movement plane, and a height above it, in world space.</summary>
        public Vector3 To3D(Vector2 p, float elevationCoordinate)
        {
            if (movementPlane == MovementPlane.XZ)
                return new Vector3(p.x, elevationCoordinate, p.y);
            // For XY the height points towards the viewer, along -z.
            return new Vector3(p.x, p.y, -elevationCoordinate);
        }
    }
}
