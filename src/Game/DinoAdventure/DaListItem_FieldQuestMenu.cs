/*
 * Fills one quest row with the quest's title and description, and shows the progress area only
 * while the quest state is Play.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_FieldQuestMenu : JListItem_base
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
            Progress.fillAmount = .5f;
        }
    }
}
