/*
 * A mission row that finds the player's progress for one quest key and offers a button to claim
 * the reward once the quest is cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_Mission : JListItem_base
    {
        public Text Description;
        public GameObject CompleteButton;

        private JNetData_Quest _netdata;

        public void Initialize(JDataInfo_Quest diQuest)
        {
            // The result is null when the player has no record for this quest, and the button then
            // stays hidden.
            _netdata = JNetDataCenter.ClientInstance.FindQuest(diQuest.QuestKey);
            Description.text = diQuest.Title;
            // The button shows for QuestClear and for any state ordered after it.
            CompleteButton.SetActive(_netdata == null ? false : _netdata.State >= eQuestState.QuestClear);
        }

        public void OnClick_ListItem()
        {

        }
        public async void OnClick_Complete()
        {
            // The reward request goes out only when the state is exactly QuestClear.
            if (_netdata.State != eQuestState.QuestClear)
            {
                return;
            }

            string  resultMessage = await JQuestSystem.Instance.QuestClearReward(_netdata);
            if (resultMessage.IsEmpty() == false)
            {
                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, resultMessage);
            }

            // The button is hidden after the request, whether or not a message was shown.
            CompleteButton.SetActive(false);
        }
    }
}
