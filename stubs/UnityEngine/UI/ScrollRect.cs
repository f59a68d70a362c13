// Stand-in for UnityEngine.UI.ScrollRect (the engine is not available here): a content rectangle scrolled inside a
// viewport; the scroll keeps a velocity that StopMovement clears. Nothing is drawn and no drag is read.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 velocity { get; set; }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }
}
