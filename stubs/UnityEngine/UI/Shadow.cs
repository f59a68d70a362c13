// Stand-in for UnityEngine.UI.Shadow (the engine is not available here): a drop-shadow effect on a
// UI graphic, its color and offset kept as set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Shadow : MonoBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = value; }
        }
    }
}
