// Stand-in for UnityEngine.UI.Toggle (the engine is not available here): an on/off control whose
// state is isOn; with no pointer input here, a click is setting isOn. Nothing is drawn.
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
