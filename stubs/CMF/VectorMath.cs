// Stand-in for Character Movement Fundamentals' VectorMath (the package is not available here): splitting a vector
// along a direction and moving one vector toward another at a given speed.
using UnityEngine;

namespace CMF
{
    public static class VectorMath
    {
        /// <summary>
        /// The length of vector along direction (direction is normalized first).
        /// </summary>
        public static float GetDotProduct(Vector3 vector, Vector3 direction)
        {
            return Vector3.Dot(vector, direction.normalized);
        }

        /// <summary>
        /// The part of vector that lies along direction.
        /// </summary>
        public static Vector3 ExtractDotVector(Vector3 vector, Vector3 direction)
        {
            direction = direction.normalized;
            return direction * Vector3.Dot(vector, direction);
        }

        /// <summary>
        /// vector without its part along direction.
        /// </summary>
        public static Vector3 RemoveDotVector(Vector3 vector, Vector3 direction)
        {
            return vector - ExtractDotVector(vector, direction);
        }

        /// <summary>
        /// Moves currentVector toward targetVector by speed * deltaTime, stopping at the target.
        /// </summary>
        public static Vector3 IncrementVectorTowardTargetVector(Vector3 currentVector, float speed, float deltaTime, Vector3 targetVector)
        {
            return Vector3.MoveTowards(currentVector, targetVector, speed * deltaTime);
        }
    }
}
