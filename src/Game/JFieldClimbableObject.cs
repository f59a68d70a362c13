using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// An object in the field an avatar can climb. The mount point is an offset from the object,
    /// in its own space; HorizontalPadding is how far beside the climber's centre the wall must
    /// go on for a sideways move.
    /// </summary>
    public class JFieldClimbableObject : MonoBehaviour
    {
        public enum eClimbableType
        {
            Normal,
            Wall,
        }

        public eClimbableType ClimbableType = eClimbableType.Normal;
        /// <summary>
        /// Whether a box climbable can be mounted from its back side as well.
        /// </summary>
        public bool CanReverseMount;
        public float HorizontalPadding = 0.3f;
        public Vector3 MountOffset = Vector3.zero;

        /// <summary>
        /// The climber currently mounted, or null.
        /// </summary>
        protected Transform _mountedTransform;

        public void Mount(Transform climber)
        {
            _mountedTransform = climber;
        }

        /// <summary>
        /// The mount offset itself when local is set, otherwise the mount point in world space.
        /// </summary>
        public Vector3 MountPosition(bool local)
        {
            return local ? MountOffset : transform.TransformPoint(MountOffset);
        }
    }
}
