// Stand-in for UnityEngine.UI.Toggle (the engine is not available here): an on/off control;
// isOn holds its state and nothing is drawn.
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
