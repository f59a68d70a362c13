// Stand-in for Character Movement Fundamentals' Controller (the package is not available here): the base of a
// character controller, which reports its velocity and ground state and raises OnJump and OnLand with a velocity.
using UnityEngine;

namespace CMF
{
    public abstract class Controller : MonoBehaviour
    {
        public delegate void VectorEvent(Vector3 v);

        public VectorEvent OnJump;
        public VectorEvent OnLand;

        public abstract Vector3 GetVelocity();
        public abstract Vector3 GetMovementVelocity();
        public abstract bool IsGrounded();
    }
}
