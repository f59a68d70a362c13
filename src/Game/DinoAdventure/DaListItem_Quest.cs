/*
 * A quest row for the dinosaur book's quest tab. It looks up the player's progress for one quest
 * key, shows the title and description, and offers receive and use buttons. Receiving asks
 * JQuestSystem for the clear reward and shows any message it returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaListItem_Quest : JListItem_base
    {
        public Text Title;
        public Text Description;
        public GameObject ReceiveButton;
        public GameObject UseButton;

        private JNetData_Quest _netdata;

        
        public void Initialize(JDataInfo_Quest diQuest)
        {
            // This is null when the player has no record for the quest key, and both buttons then
            // stay hidden.
            _netdata = JNetDataCenter.ClientInstance.FindQuest(diQuest.QuestKey);
            Title.text = diQuest.Title;
            Description.text = diQuest.Desc;
            // Both buttons use the same rule: they are visible at QuestClear or any later state.
            ReceiveButton.SetActive(_netdata == null ? false : _netdata.State >= eQuestState.QuestClear);
            UseButton.SetActive(_netdata == null ? false : _netdata.State >= eQuestState.QuestClear);
        }

        public async void OnClick_Receive()
        {
            // Only the exact QuestClear state sends the reward request.
            if (_netdata.State != eQuestState.QuestClear)
            {
                return;
            }

            Debug.Log("OnClick_Receive");

            string resultMessage = await JQuestSystem.Instance.QuestClearReward(_netdata);
            if (resultMessage.IsEmpty() == false)
            {
                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, resultMessage);
            }

            // Both buttons are hidden once the reward request returns.
            ReceiveButton.SetActive(false);
            UseButton.SetActive(false);
        }

        public void OnClick_Use()
        {
            // Only logs. No quest or item state changes here.
            Debug.Log("OnClick_Use");
        }
        /// <summary>
        /// This makes the same reward request as OnClick_Receive, but leaves both buttons visible
        /// afterwards.
        /// </summary>
        public async void OnClick_Complete()
        {
            if (_netdata.State != eQuestState.QuestClear)
            {
                return;
            }

            string resultMessage = await JQuestSystem.Instance.QuestClearReward(_netdata);
            if (resultMessage.IsEmpty() == false)
            {
                JWindowManager.Instance.ShowMessageBox(eMessageBoxType.OK, resultMessage);
            }
        }
    }
}
