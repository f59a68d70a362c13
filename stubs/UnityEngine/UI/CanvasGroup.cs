// Stand-in for UnityEngine's CanvasGroup (the engine is not available here; namespace UnityEngine as
// in the engine): one alpha, 0..1, for a whole UI subtree; nothing is drawn.
namespace UnityEngine
{
    public class CanvasGroup : MonoBehaviour
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
