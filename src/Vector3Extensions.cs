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
    }
}
