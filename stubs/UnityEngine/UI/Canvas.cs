// Stand-in for UnityEngine's Canvas (the engine is not available here; namespace UnityEngine as in
// the engine): the root of a UI tree and how it is placed (renderMode). Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : MonoBehaviour
    {
        [SerializeField] RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }
    }
}
