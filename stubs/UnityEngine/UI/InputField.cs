// Stand-in for UnityEngine.UI.InputField (the engine is not available here): the typed text, and
// its label (textComponent), which shows the text, or one '*' per character for a password.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Password,
        }

        [SerializeField] string m_Text = "";
        [SerializeField] ContentType m_ContentType = ContentType.Standard;

        /// <summary>The label that shows the text.</summary>
        public Text textComponent;

        /// <summary>Never null: setting null stores "". The label follows.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                UpdateLabel();
            }
        }

        /// <summary>Takes effect on the label at the next ForceLabelUpdate or text change.</summary>
        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        public void ForceLabelUpdate()
        {
            UpdateLabel();
        }

        bool m_Focused;

        /// <summary>Gives the field the keyboard focus, so typing goes into it (there is no keyboard here).</summary>
        public void ActivateInputField()
        {
            m_Focused = true;
        }

        void UpdateLabel()
        {
            if (textComponent == null)
                return;
            textComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
        }
    }
}
