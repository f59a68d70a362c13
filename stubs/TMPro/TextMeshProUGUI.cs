// Stand-in for TextMesh Pro's TextMeshProUGUI (the package is not available here): a UI label whose
// text is kept as set; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
