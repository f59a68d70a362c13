using UnityEngine;

namespace Zensator
{
    public static class Vector3Extensions
    {
        /// <summary>
        /// Length of the vector.
        /// </summary>
        public static float GetLens(this Vector3 v)
        {
            return v.magnitude;
        }

        /// <summary>
        /// The cross product a x b (the C9 vector "^" operator).
        /// </summary>
        public static Vector3 Pow(this Vector3 a, Vector3 b)
        {
            return Vector3.Cross(a, b);
        }

        /// <summary>
        /// Euler angles in degrees (pitch x, yaw y) of the rotation that turns forward into
        /// direction.
        /// </summary>
        public static void GetRotationAngle(this Vector3 direction, out float rotationX, out float rotationY)
        {
            Vector3 euler = Quaternion.FromToRotation(Vector3.forward, direction).eulerAngles;
            rotationX = euler.x;
            rotationY = euler.y;
        }
    }
}
