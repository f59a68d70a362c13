// Stand-in for UnityEngine.UI.Toggle (the engine is not available here): an on/off switch whose
// state isOn holds; nothing is drawn.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
        }
    }
}
