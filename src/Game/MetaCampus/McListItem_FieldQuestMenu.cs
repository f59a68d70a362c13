/*
 * Shows one quest as a row in the village quest menu, with its title and description, and shows
 * the progress bar only while the quest is in the Play state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.MetaCampus
{
    public class McListItem_FieldQuestMenu : JListItem_base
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
