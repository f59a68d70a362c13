/*
 * Draws a compact quest row. RefreshData copies a quest's title, colour and description, plus a "(
 * done / total )" count for quests flagged IntParam. While enabled, the row listens for three
 * quest events carrying a quest key and reacts only to its own quest. An update plays an effect
 * and re-renders, pre-complete shows the complete mark, and complete destroys the row and tells
 * the main window that quest info changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_QuestSmall : JListItem_base
    {
        public Text Title;
        public Text SubTitle;
        public Text Count;
        public GameObject Complete;

        /// <summary>
        /// Set by RefreshData, and the event handlers read its Key, so RefreshData must run before
        /// any event reaches this row.
        /// </summary>
        protected DeQuestManager.NQuest _quest = null;

        public void OnEnable()
        {
            // Registration is undone in OnDisable, so disabled or destroyed rows stop receiving
            // quest events.
            JEventHandler.RegisterEvent<int>("OnUpdateQuestInfo", OnUpdateQuestInfo);
            JEventHandler.RegisterEvent<int>("OnPreCompleteQuest", OnPreCompleteQuest);
            JEventHandler.RegisterEvent<int>("OnCompleteQuest", OnCompleteQuest);
        }

        public override void OnDisable()
        {
            JEventHandler.UnregisterEvent<int>("OnCompleteQuest", OnCompleteQuest);
            JEventHandler.UnregisterEvent<int>("OnPreCompleteQuest", OnPreCompleteQuest);
            JEventHandler.UnregisterEvent<int>("OnUpdateQuestInfo", OnUpdateQuestInfo);

            base.OnDisable();
        }

        public virtual void OnPreCompleteQuest(int questKey)
        {
            if (_quest.Key != questKey)
            {
                return;
            }

            Complete.SetActive(true);
        }

        public virtual void OnCompleteQuest(int questKey)
        {
            if (_quest.Key != questKey)
            {
                return;
            }

            Destroy(gameObject);
            DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.OnChangeQuestInfo();
        }

        public virtual void OnUpdateQuestInfo(int questKey)
        {
            if (_quest.Key != questKey)
            {
                return;
            }

            var window_DinoWorld = DeRoot.Instance.Scene_DinoWorld.Window_DinoWorld;
            // The effect spawns under the UI effect parent. It targets the second left tab arrow
            // when that arrow is active, and otherwise this row's own position.
            AwaitExtensions.WrapErrors(JEffectManager.Instance.SpawnAsync(new JEffectCreateOption()
            {
                EffectName = "Assets/Data/14. Effects/QuestUpdateEffect.prefab",
                Position = Vector3.zero,
                Rotation = Quaternion.identity,
                ParentTM = JEffectManager.Instance.UIEffectParent,
                CustomData = null,
                PoolLevel = eEffectPoolLevel.Stage,
                TargetPosition = window_DinoWorld.Setting.LeftTabArrows[1].activeSelf? window_DinoWorld.Setting.LeftTabArrows[1].transform.position : transform.position,
            }));

            RefreshData(_quest);
        }

        public virtual void RefreshData(DeQuestManager.NQuest quest)
        {
            // A null quest removes the row instead of leaving stale data on screen.
            if (null == quest)
            {
                Destroy(gameObject);
                return;
            }

            _quest = quest;

            Title.text = quest.Title;
            Title.color = quest.TitleColor;
            SubTitle.text = quest.Desc;

            bool bCompleted = false;
            if (JBitMask.IsMaskSet(quest.QuestTypeFlag, (int)DeQuestManager.eQuestTypeFlag.IntParam))
            {
                Count.text = "( " + quest.IntParams[0].ToString() + " / " + quest.IntParams[1].ToString() + " )";

                // Complete once the first parameter reaches the second, for example 5 of 5 or 6 of
                // 5; without the IntParam flag the row never shows complete here.
                bCompleted = quest.IntParams[1] <= quest.IntParams[0];
            }

            Complete.SetActive(bCompleted);
        }

        public void OnClick_Quest()
        {
            DeRoot.Instance.Setting.Scene_DinoWorld.Window_DinoWorld.OnClick_Quest();
        }
    }
}
