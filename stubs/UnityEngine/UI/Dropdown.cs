// Stand-in for UnityEngine.UI.Dropdown (the engine is not available here): the option list and the
// selected index, kept within the list; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options => m_Options;

        public int value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1)); }
        }
    }
}
