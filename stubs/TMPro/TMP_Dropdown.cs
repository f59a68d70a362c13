// Stand-in for TextMesh Pro's TMP_Dropdown (the package is not available here): the option list
// and the selected index, with no drawing. Setting value clamps it to the option list.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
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
