// Stand-in for UnityEngine.UI.ScrollRect (the engine is not available here): a scroll view; content
// is the RectTransform it scrolls inside its viewport. The scroll keeps a velocity that StopMovement
// clears. Nothing is drawn or scrolled and no drag is read.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport;

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 velocity { get; set; }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }
}
