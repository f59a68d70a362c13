/*
 * Lists the quests currently active in DeQuestManager. RefreshData, which also runs on every
 * enable, shows either the warning object (no quests) or the content. It then destroys the old
 * items and starts a local async loop that instantiates one list item per quest. Each call
 * captures refreshVersion, so a newer refresh can stop an older loop that is still waiting on a
 * prefab.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace Zensator.Game.DinoEcosystem 
{
    public class DeWindow_Quest : JWindow_base
    {
        public static DeWindow_Quest Instance = null;

        public GameObject Content = null;
        public GameObject Warning = null;

        /// <summary>
        /// Incremented by every RefreshData. The local loop compares it with its captured copy
        /// after each await.
        /// </summary>
        private int refreshVersion = 0;

        public override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public void OnEnable()
        {
            RefreshData();
        }

        public override void OnDisable()
        {
            base.OnDisable();

        }

        public override void RefreshData()
        {   
            int version = ++refreshVersion;
            Dictionary<int, DeQuestManager.NQuest> activeQuest = DeQuestManager.Instance.ActiveQuests;
            // A null or empty dictionary shows only the warning and returns before the clearing
            // loop, so the old items stay under the hidden content.
            if (null == activeQuest || 0 == activeQuest.Count)
            {
                Content.SetActive(false);
                Warning.SetActive(true);
                return;
            }
            else
            {
                Warning.SetActive(false);
                Content.SetActive(true);
            }
            
            for (var i = Content.transform.childCount - 1; 0 <= i; --i)
                Destroy(Content.transform.GetChild(i).gameObject);

            // Called without awaiting, so RefreshData returns before any quest item exists.
            startQuestStep();

            async void startQuestStep()
            {
                activeQuest = DeQuestManager.Instance.ActiveQuests;
                if (null == activeQuest || 0 == activeQuest.Count)
                {
                    return;
                }
                else
                {
                    // Items are created one at a time in the dictionary's enumeration order, each
                    // after the previous prefab has loaded.
                    foreach (DeQuestManager.NQuest quest in activeQuest.Values)
                    {
                        var item = await JAssetManager.InstantiateAsync<DeListItem_Quest>("Assets/Data/15. Gui/Prefabs/ListItem_Quest.prefab", Vector3.zero, Quaternion.identity, Content.transform, false);
                        // After each load, a changed refreshVersion means this loop is stale. The
                        // fresh item is destroyed and the loop ends, leaving the newer loop to
                        // fill the list.
                        if (version != refreshVersion)
                        {
                            if (null != item)
                                Destroy(item.gameObject);
                            return;
                        }
                        item.LocalPosition = Vector3.zero;
                        item.RefreshData(quest);
                    }
                }
            }
        }

        public override void OnClick_Close()
        {
            JSoundManager.Instance.PlayEffect("Click1.wav");

            base.OnClick_Close();
        }
    }
}
