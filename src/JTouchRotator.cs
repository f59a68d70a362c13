/*
 * Turns the object about its own up axis while it is dragged with the mouse. For example, a Mouse
 * X of 0.5 at RotSpeed 20 turns it by -10 degrees in that frame.
 */
using UnityEngine;

namespace Zensator
{
    public class JTouchRotator : MonoBehaviour
    {
        public float RotSpeed = 20.0f;
        void OnMouseDrag()
        {
            float rotX = Input.GetAxis("Mouse X") * RotSpeed;

            //모델 좌우 회전
            transform.Rotate(Vector3.up, -rotX);
        }
    }
}
