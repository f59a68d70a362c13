/*
 * A two-tab window that lists quest definitions as DfListItem_Mission entries. The quest tab takes
 * Normal, Mission and Achievement quests, and the learning tab takes LearningMission quests. OnTab
 * activates only the root at the tab's index and rebuilds that tab's list. Each opening starts on
 * the quest tab.
 */
using Zensator;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Zensator.Game.DreamFantasia
{
	public class DfWindow_Mission : JWindow_base
	{
		/// <summary>
		/// Assigned in Awake, so it refers to the most recently awakened window.
		/// </summary>
		public static DfWindow_Mission Instance;

		public enum eTab
		{
			Quest = 0,
			Learning = 1,
			Max,
		};
		/// <summary>
		/// Indexed by eTab value, so the quest root must come first and the learning root second.
		/// </summary>
		public GameObject[] TabRoots = new GameObject[2];

		[Serializable]
		public class NQuest
		{
			public Transform ListViewRoot;
			public GameObject ListViewPrefab;
		};
		public NQuest Quest = new NQuest();

		[Serializable]
		public class NLearning
		{
			public Transform ListViewRoot;
			public GameObject ListViewPrefab;
		};
		public NLearning Learning = new NLearning();

		private eTab _currentTab;
		public eTab CurrentTab { get { return _currentTab; } }


		public override void Awake()
		{
			base.Awake();

			Instance = this;
		}
		public void OnEnable()
		{
			OnTab((int)eTab.Quest);
		}


		/// <summary>
		/// An int overload so UI events, which can pass an int, can switch tabs.
		/// </summary>
		public void OnTab(int tab)
		{
			OnTab((eTab)tab);
		}

		public void OnTab(eTab tab)
		{
			_currentTab = tab;

			for (int i = 0; i < TabRoots.Length; ++i)
			{
				TabRoots[i].SetActive(i == (int)tab);
			}

			switch (_currentTab)
			{
				case eTab.Quest:
					RefreshQuest();
					break;

				case eTab.Learning:
					RefreshLearning();
					break;

				default:
					break;
			}
		}

		public void RefreshQuest()
		{
			var userID = JNetDataCenter.ClientInstance.UserID;
			var es = JGameDataInfoManager.Instance.Quests.Where(m => { return m.QuestType == eQuestType.Normal || m.QuestType == eQuestType.Mission || m.QuestType == eQuestType.Achievement; });
			// Existing entries are destroyed before rebuilding so each refresh replaces the whole
			// list.
			JUtil.DestroyAllChildren(Quest.ListViewRoot, false);
			foreach (var item in es)
			{
				var listItem = AddListItem<DfListItem_Mission>(Quest.ListViewPrefab, Quest.ListViewRoot);
				listItem.Initialize(item);
			}
		}

		public void RefreshLearning()
		{
			var userID = JNetDataCenter.ClientInstance.UserID;
			// Learning missions use the same entry type as quests, so they get the same state
			// roots and reward buttons.
			var es = JGameDataInfoManager.Instance.Quests.Where(m => { return m.QuestType == eQuestType.LearningMission; });
			JUtil.DestroyAllChildren(Learning.ListViewRoot, false);
			foreach (var item in es)
			{
				var listItem = AddListItem<DfListItem_Mission>(Learning.ListViewPrefab, Learning.ListViewRoot);
				listItem.Initialize(item);
			}
		}
	}
}
