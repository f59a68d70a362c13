/*
 * Turns horizontal pointer drags on this element into rotation of Target about its local up axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zensator
{
    public class JGuiTouchRotator : MonoBehaviour, IDragHandler
    {
        public float RotSpeed = 0.5f;
        public Transform Target = null;

        public void OnDrag(PointerEventData eventData)
        {
            if (null == Target)
            {
                return;
            }

            float x = eventData.delta.x * RotSpeed;
            // A 10-pixel rightward drag at speed 0.5 rotates by -5 degrees.
            Target.Rotate(Vector3.up, -x);
        }
    }
}
