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
        /// Cross product a × b (the ^ operator of the old vector type).
        /// </summary>
        public static Vector3 Pow(this Vector3 a, Vector3 b)
        {
            return Vector3.Cross(a, b);
        }

        /// <summary>
        /// Pitch (up positive) and yaw (0 along +z, 90 along +x) of a direction, in degrees.
        /// </summary>
        public static void GetRotationAngle(this Vector3 direction, out float pitch, out float yaw)
        {
            float horizontal = Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z);
            pitch = Mathf.Atan2(direction.y, horizontal) * Mathf.Rad2Deg;
            yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        }
    }
}
