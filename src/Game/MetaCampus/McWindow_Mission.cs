/*
 * Mission window with a Quest tab and a Learning tab. OnEnable always opens the Quest tab. OnTab
 * shows the matching root and rebuilds that tab's list from the quest definitions filtered by
 * quest type, creating one McListItem_Mission row per definition.
 */
using System;
using System.Linq;
using UnityEngine;
namespace Zensator.Game.MetaCampus
{
    public class McWindow_Mission : JWindow_base
    {
        //################################################################################
        // Constants
        //################################################################################
        public enum eTab { Quest, Learning, Max, }
        //################################################################################
        // Classes
        //################################################################################
        [Serializable] public class NQuest
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }
        [Serializable] public class NLearning
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
        }
        //################################################################################
        // Data Members
        //################################################################################
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NQuest Quest = new NQuest();
        public NLearning Learning = new NLearning();
        //################################################################################
        // Properties
        //################################################################################
        public eTab CurrentTab { get { return _currentTab; } }
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_Mission Instance;
        private eTab _currentTab;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        //--------------------------------------------------------------------------------
        public void OnEnable()
        {
            // 0 is eTab.Quest.
            OnTab(0);
        }

        //--------------------------------------------------------------------------------
        public void OnTab(int tab)
        {
            // Overload for UI events, which pass the tab as an int.
            OnTab((eTab)tab);
        }
        //--------------------------------------------------------------------------------
        public void OnTab(eTab tab)
        {
            _currentTab = tab;
            for (int i = 0; i < TabRoots.Length; ++i)
            {
                // Only the chosen tab's root is active.
                TabRoots[i].SetActive(i == (int)tab);
            }

            // The list is rebuilt each time a tab is chosen, so its rows read the current quest
            // records.
            switch (_currentTab)
            {
                case eTab.Quest: RefreshQuest(); break;
                case eTab.Learning: RefreshLearning(); break;
            }
        }
        //--------------------------------------------------------------------------------
        public void RefreshQuest()
        {
            long userId = JNetDataCenter.ClientInstance.UserID;
            // The Quest tab takes QuestType 0, Mission and Achievement; LearningMission quests go
            // to the other tab.
            var items = JGameDataInfoManager.Instance.Quests.Where(m => m.QuestType == 0 || m.QuestType == eQuestType.Mission || m.QuestType == eQuestType.Achievement);

            // Old rows are destroyed before new ones are added, so repeated refreshes do not
            // duplicate rows.
            Quest.ListViewRoot.DestroyAllChildren();

            foreach (var item in items)
            {
                // Each row is created from the prefab under the root and looks up the player's
                // record itself in Initialize.
                AddListItem<McListItem_Mission>(Quest.ListViewPrefab, Quest.ListViewRoot).Initialize(item);
            }
        }
        //--------------------------------------------------------------------------------
        public void RefreshLearning()
        {
            long userId = JNetDataCenter.ClientInstance.UserID;
            // Only LearningMission quests appear in this tab.
            var items = JGameDataInfoManager.Instance.Quests.Where(m => m.QuestType == eQuestType.LearningMission);

            Learning.ListViewRoot.DestroyAllChildren();

            foreach (var item in items)
            {
                AddListItem<McListItem_Mission>(Learning.ListViewPrefab, Learning.ListViewRoot).Initialize(item);
            }
        }
        //################################################################################
    }
}
