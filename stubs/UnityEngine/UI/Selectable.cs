// Stand-in for UnityEngine.UI.Selectable (the engine is not available here): the base of the UI
// controls the user can operate; interactable says whether it accepts input.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }
}
