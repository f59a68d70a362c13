// Stand-in for UnityEngine.UI.Scrollbar (the engine is not available here): the handle's position,
// a value kept within 0..1; nothing is drawn.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
