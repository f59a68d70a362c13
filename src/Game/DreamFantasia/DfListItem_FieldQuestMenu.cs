/*
 * A quest list row that shows the quest's title and description and shows its progress root only
 * while the quest state is Play; for any other state the bar is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfListItem_FieldQuestMenu : JListItem_base
    {
        public Text Title;
        public Text Description;
        public GameObject ProgressRoot;
        public Image Progress;
        private JNetData_Quest _netdata;

        public void Initialize(JNetData_Quest netdata)
        {
            _netdata = netdata;
            Title.text = netdata.DataInfo.Title;
            Description.text = netdata.DataInfo.Desc;

            ProgressRoot.SetActive(_netdata.State == eQuestState.Play);
            Progress.fillAmount = 0.5f;
        }
    }
}
