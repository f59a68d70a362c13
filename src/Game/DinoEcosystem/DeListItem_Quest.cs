/*
 * Draws a fuller quest row on top of DeListItem_QuestSmall. Besides the inherited texts it shows a
 * progress fill, the experience reward and a Block overlay that stays on until the quest is
 * complete. When its quest completes, it refreshes the quest window rather than the main window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_Quest : DeListItem_QuestSmall
    {
        public Image CountFill;
        public Text Reward;
        public GameObject Block;

        /// <summary>
        /// Replaces the base version outright, so the count here reads like "3 / 5", without the
        /// brackets the base adds.
        /// </summary>
        public override void RefreshData(DeQuestManager.NQuest quest)
        {
            if (null == quest)
            {
                Destroy(gameObject);
                return;
            }

            _quest = quest;

            Title.text = quest.Title;
            Title.color = quest.TitleColor;

            SubTitle.text = quest.Desc;
            Reward.text = "+ " + quest.RewardExp.ToString();

            bool bCompleted = false;
            if (JBitMask.IsMaskSet(quest.QuestTypeFlag, (int)DeQuestManager.eQuestTypeFlag.IntParam))
            {
                Count.text = quest.IntParams[0].ToString() + " / " + quest.IntParams[1].ToString();
                // With IntParams 3 and 5 the bar fills to 0.6. The quest counts as complete once
                // the first value reaches the second, for example 5 of 5.
                CountFill.fillAmount = (float)quest.IntParams[0] / (float)quest.IntParams[1];

                bCompleted = quest.IntParams[1] <= quest.IntParams[0];
            }

            Complete.SetActive(bCompleted);
            Block.SetActive(!bCompleted);
        }

        public override void OnPreCompleteQuest(int questKey)
        {
            if (_quest.Key != questKey)
            {
                return;
            }

            // Shows the completed look as soon as completion is announced, before the final
            // completion event destroys the row.
            Block.SetActive(false);
            Complete.SetActive(true);
        }

        public override void OnCompleteQuest(int questKey)
        {
            if (_quest.Key != questKey)
            {
                return;
            }

            Destroy(gameObject);
            DeWindow_Quest.Instance.RefreshData();
        }

        public override void OnUpdateQuestInfo(int questKey)
        {
            if (_quest.Key != questKey)
            {
                return;
            }

            RefreshData(_quest);
        }

        public void OnClick_CompleteButton()
        {
            // Asks the quest manager to complete this row's quest by its key.
            DeQuestManager.Instance.CompleteQuest(_quest.Key);
        }
    }
}
