/*
 * A simpler quest row that shows only the quest title and a complete button. Initialize looks up
 * the player's record for the quest and shows the button once the state reaches QuestClear or a
 * later state. OnClick_Complete claims the reward through the quest system, shows any returned
 * message and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McListItem_MissionBak : JListItem_base
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        //################################################################################
        // Data Members
        //################################################################################
        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public Text Description;
        public GameObject CompleteButton;
        /// <summary>
        /// Player's quest record, or null when the quest has not been started.
        /// </summary>
        private JNetData_Quest _netdata;
        //--------------------------------------------------------------------------------
        public void Initialize(JDataInfo_Quest diQuest)
        {
            _netdata = JNetDataCenter.ClientInstance.FindQuest(diQuest.QuestKey);

            // The text field named Description receives the quest's Title.
            Description.text = diQuest.Title;
            // Without a record the button stays hidden, so OnClick_Complete cannot be reached for
            // a quest that was never started.
            CompleteButton.SetActive(_netdata != null && _netdata.State >= eQuestState.QuestClear);
        }

        //--------------------------------------------------------------------------------
        public void OnClick_ListItem()
        {
        }

        //--------------------------------------------------------------------------------
        public async void OnClick_Complete()
        {
            // Only an exact QuestClear state continues.
            if (_netdata.State != eQuestState.QuestClear) return;

            string message = await JQuestSystem.Instance.QuestClearReward(_netdata);

            if (!message.IsEmpty())
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message, null);
            }
            // Hidden whatever message came back, so the claim is not offered twice from this row.
            CompleteButton.SetActive(false);
        }
        //################################################################################
    }
}
