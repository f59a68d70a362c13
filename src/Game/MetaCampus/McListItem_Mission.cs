/*
 * Shows one quest or mission row and lets the player claim its reward. Initialize looks up the
 * player's progress record for the quest definition and turns on one of the state panels according
 * to the quest state. It then fills the title and description, a progress bar that is either empty
 * or full, and the claim buttons. The two click handlers ask the quest system for the reward once
 * the quest is cleared and show any message it returns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McListItem_Mission : JListItem_base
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
        public GameObject[] States = new GameObject[4];
        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public Text Title;
        public Text Description;
        public Image ProgressBar;
        public Text ProgressText;

        public Image RewardIcon;
        public Text RewardIconCount;

        public GameObject ReceiveButton;
        public GameObject CompleteButton;

        /// <summary>
        /// Player's record for this quest, or null when the player has none.
        /// </summary>
        private JNetData_Quest _netdata;
        //--------------------------------------------------------------------------------
        public void Initialize(JDataInfo_Quest diQuest)
        {
            _netdata = JNetDataCenter.ClientInstance.FindQuest(diQuest.QuestKey);

            // A missing record counts as Ready, so a quest that was never started still selects a
            // state panel.
            var state = (eQuestState)(_netdata != null ? _netdata.State : eQuestState.Ready);

            for (int i = 0; i < States.Length; ++i)
            {
                // Only the panel whose index equals the state number is active; a state number
                // outside the array hides all of them.
                States[i].SetActive(i == (int)state);
            }

            Title.text = diQuest.Title;
            Description.text = diQuest.Desc;

            // Progress has only two steps because states are compared by their enum order: 0
            // before QuestClear, 1 from QuestClear on. For example, a cleared quest shows a full
            // bar and the text 100%.
            float progress = state >= eQuestState.QuestClear ? 1f : 0f;
            ProgressBar.fillAmount = progress;
            ProgressText.text = string.Format("{0:0}%", progress * 100);

            ReceiveButton.SetActive(state >= eQuestState.QuestClear);
            CompleteButton.SetActive(state >= eQuestState.QuestClear);
        }

        //--------------------------------------------------------------------------------
        public async void OnClick_Receive()
        {
            // Clicks are ignored unless the state is exactly QuestClear; states ordered after it
            // are skipped too.
            if (_netdata.State != eQuestState.QuestClear) return;
            Debug.Log("OnClick_Receive");

            // A non-empty returned string is shown to the player; both buttons are hidden
            // afterwards either way.
            string message = await JQuestSystem.Instance.QuestClearReward(_netdata);

            if (!message.IsEmpty())
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message, null);
            }


            ReceiveButton.SetActive(false);
            CompleteButton.SetActive(false);
        }
        //--------------------------------------------------------------------------------
        public async void OnClick_Complete()
        {
            // The same claim as OnClick_Receive, except that the buttons stay visible afterwards.
            if (_netdata.State != eQuestState.QuestClear) return;

            string message = await JQuestSystem.Instance.QuestClearReward(_netdata);

            if (!message.IsEmpty())
            {
                JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, message, null);
            }
        }
        //################################################################################
    }
}
