// Stand-in for UnityEngine.UI.ScrollRect (the engine is not available here): a scroll view; content
// is the RectTransform it scrolls. Nothing is drawn or scrolled.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] RectTransform m_Content;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }
    }
}
