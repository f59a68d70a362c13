using UnityEngine;

namespace Zensator.Utility
{
    /// <summary>
    /// Vector, rotation and collider math used by the character locomotion: moving directions and
    /// rotations between frames, capsule end points, scaled collider radii, closest points on a
    /// character collider and combined physic-material values.
    /// </summary>
    public static class MathUtility
    {
        /// <summary>
        /// Friction and bounciness of a collider without a material (Unity's defaults).
        /// </summary>
        public const float DefaultDynamicFriction = 0.6f;
        public const float DefaultStaticFriction = 0.6f;

        public static Vector3 TransformDirection(Vector3 direction, Quaternion rotation)
        {
            return rotation * direction;
        }

        public static Vector3 InverseTransformDirection(Vector3 direction, Quaternion rotation)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public static Quaternion TransformQuaternion(Quaternion rotation, Quaternion delta)
        {
            return rotation * delta;
        }

        /// <summary>
        /// The rotation that turns `rotation` into `target`, in rotation's own space.
        /// </summary>
        public static Quaternion InverseTransformQuaternion(Quaternion rotation, Quaternion target)
        {
            return Quaternion.Inverse(rotation) * target;
        }

        /// <summary>
        /// Maps an angle in degrees to -180..180.
        /// </summary>
        public static float ClampInnerAngle(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
                angle -= 360f;
            else if (angle < -180f)
                angle += 360f;
            return angle;
        }

        /// <summary>
        /// Rounds each component to 1/multiplier, so tiny drift does not build up.
        /// </summary>
        public static Quaternion Round(Quaternion rotation, int multiplier)
        {
            return new Quaternion(
                Mathf.Round(rotation.x * multiplier) / multiplier,
                Mathf.Round(rotation.y * multiplier) / multiplier,
                Mathf.Round(rotation.z * multiplier) / multiplier,
                Mathf.Round(rotation.w * multiplier) / multiplier);
        }

        /// <summary>
        /// World matrix the child would have if the parent were turned by rotationDelta around its
        /// own position.
        /// </summary>
        public static Matrix4x4 ApplyRotationToChildMatrices(Transform child, Transform parent, Quaternion rotationDelta)
        {
            Vector3 position = parent.position + rotationDelta * (child.position - parent.position);
            Quaternion rotation = rotationDelta * child.rotation;
            return Matrix4x4.TRS(position, rotation, child.lossyScale);
        }

        public static Vector3 PositionFromMatrix(Matrix4x4 matrix)
        {
            return new Vector3(matrix.m03, matrix.m13, matrix.m23);
        }

        public static Quaternion QuaternionFromMatrix(Matrix4x4 matrix)
        {
            var forward = new Vector3(matrix.m02, matrix.m12, matrix.m22);
            var up = new Vector3(matrix.m01, matrix.m11, matrix.m21);
            return Quaternion.LookRotation(forward, up);
        }

        /// <summary>
        /// Local axis of a capsule: direction 0 is X, 1 is Y, 2 is Z.
        /// </summary>
        private static Vector3 capsuleAxis(CapsuleCollider capsule)
        {
            return capsule.direction == 0 ? Vector3.right : (capsule.direction == 2 ? Vector3.forward : Vector3.up);
        }

        /// <summary>
        /// How much the transform's scale grows the collider's radius: for a capsule the larger
        /// scale across its axis, for other colliders the largest scale.
        /// </summary>
        public static float ColliderRadiusMultiplier(Collider collider)
        {
            Vector3 scale = collider.transform.lossyScale;
            scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
            var capsule = collider as CapsuleCollider;
            if (capsule != null)
            {
                switch (capsule.direction)
                {
                    case 0: return Mathf.Max(scale.y, scale.z);
                    case 2: return Mathf.Max(scale.x, scale.y);
                    default: return Mathf.Max(scale.x, scale.z);
                }
            }
            return Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
        }

        /// <summary>
        /// Centres of the two end spheres of a capsule placed at position and rotation (its
        /// transform's scale applied).
        /// </summary>
        public static void CapsuleColliderEndCaps(CapsuleCollider capsule, Vector3 position, Quaternion rotation, out Vector3 firstEndCap, out Vector3 secondEndCap)
        {
            Vector3 scale = capsule.transform.lossyScale;
            Vector3 axis = capsuleAxis(capsule);
            float axisScale = Mathf.Abs(Vector3.Dot(scale, axis));
            float radius = capsule.radius * ColliderRadiusMultiplier(capsule);
            float halfLine = Mathf.Max(0f, capsule.height * 0.5f * axisScale - radius);
            Vector3 center = position + rotation * Vector3.Scale(capsule.center, scale);
            Vector3 offset = rotation * axis * halfLine;
            firstEndCap = center - offset;
            secondEndCap = center + offset;
        }

        /// <summary>
        /// Point on the surface of a character collider (capsule or sphere; others use their
        /// bounds) nearest to point. The offset from the collider's axis is taken on the
        /// transform's horizontal plane when horizontal is set, or straight down its up axis when
        /// vertical is set; moveDirection is used when the point lies on the axis.
        /// </summary>
        public static Vector3 ClosestPointOnCollider(Transform transform, Collider collider, Vector3 point, Vector3 moveDirection, bool horizontal, bool vertical)
        {
            Vector3 axisPoint;
            float radius;
            var capsule = collider as CapsuleCollider;
            var sphere = collider as SphereCollider;
            if (capsule != null)
            {
                CapsuleColliderEndCaps(capsule, capsule.transform.position, capsule.transform.rotation, out var cap1, out var cap2);
                Vector3 line = cap2 - cap1;
                float t = line.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(point - cap1, line) / line.sqrMagnitude) : 0;
                axisPoint = cap1 + line * t;
                radius = capsule.radius * ColliderRadiusMultiplier(capsule);
            }
            else if (sphere != null)
            {
                axisPoint = sphere.transform.TransformPoint(sphere.center);
                radius = sphere.radius * ColliderRadiusMultiplier(sphere);
            }
            else
            {
                Bounds bounds = collider.bounds;
                Vector3 min = bounds.min, max = bounds.max;
                return new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
            }

            Vector3 up = transform.up;
            Vector3 offset;
            if (vertical)
            {
                offset = -up;
            }
            else
            {
                offset = point - axisPoint;
                if (horizontal)
                    offset = Vector3.ProjectOnPlane(offset, up);
                if (offset.sqrMagnitude < 0.000001f)
                    offset = horizontal ? Vector3.ProjectOnPlane(moveDirection, up) : moveDirection;
            }
            if (offset.sqrMagnitude < 0.000001f)
                return axisPoint;
            return axisPoint + offset.normalized * radius;
        }

        /// <summary>
        /// Friction of two touching materials, averaged as Unity's default combine does. A missing
        /// material counts as the default material.
        /// </summary>
        public static float FrictionValue(PhysicMaterial firstMaterial, PhysicMaterial secondMaterial, bool dynamicFriction)
        {
            float first = firstMaterial == null ? (dynamicFriction ? DefaultDynamicFriction : DefaultStaticFriction)
                : (dynamicFriction ? firstMaterial.dynamicFriction : firstMaterial.staticFriction);
            float second = secondMaterial == null ? (dynamicFriction ? DefaultDynamicFriction : DefaultStaticFriction)
                : (dynamicFriction ? secondMaterial.dynamicFriction : secondMaterial.staticFriction);
            return (first + second) * 0.5f;
        }

        /// <summary>
        /// Bounciness of two touching materials, averaged; a missing material does not bounce.
        /// </summary>
        public static float BouncinessValue(PhysicMaterial firstMaterial, PhysicMaterial secondMaterial)
        {
            float first = firstMaterial == null ? 0f : firstMaterial.bounciness;
            float second = secondMaterial == null ? 0f : secondMaterial.bounciness;
            return (first + second) * 0.5f;
        }
    }
}
