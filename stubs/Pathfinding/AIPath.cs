// Stand-in for the A* Pathfinding Project's AIPath (the package is not available here). There is no navigation
// graph, so, as with the Seeker stand-in, the path to the destination is the straight line to it: a new destination
// asks for a path (shouldRecalculatePath), the next Update takes the line, and from then on the agent moves along it
// at maxSpeed, turning toward it, unless stopped. The destination is reached within endReachedDistance.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour, IAstarAI
    {
        public float maxSpeed = 1f;
        public float rotationSpeed = 360f;
        public float endReachedDistance = 0.2f;
        public bool useAnimator;

        Vector3 _destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        Vector3 _pathEnd;
        bool _hasPath;

        public Vector3 destination
        {
            get => _destination;
            set => _destination = value;
        }

        public bool isStopped { get; set; }

        /// <summary>
        /// True while a destination is set that the current path does not lead to.
        /// </summary>
        public bool shouldRecalculatePath => hasDestination && (false == _hasPath || _pathEnd != _destination);

        /// <summary>
        /// True once the agent stands within endReachedDistance of the destination (heights ignored).
        /// </summary>
        public bool reachedDestination
        {
            get
            {
                if (false == hasDestination)
                    return false;

                Vector3 offset = _destination - transform.position;
                offset.y = 0f;
                return offset.magnitude <= endReachedDistance;
            }
        }

        bool hasDestination => false == float.IsPositiveInfinity(_destination.x);

        void Update()
        {
            if (shouldRecalculatePath)
            {
                _pathEnd = _destination;
                _hasPath = true;
            }

            if (isStopped || false == _hasPath || reachedDestination)
                return;

            Vector3 target = _pathEnd;
            target.y = transform.position.y;
            Vector3 direction = target - transform.position;
            if (direction.sqrMagnitude > 0f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
            transform.position = Vector3.MoveTowards(transform.position, target, maxSpeed * Time.deltaTime);
        }
    }
}
