/*
 * A four-tab window holding a story log, a quest list, a creature book and learning progress.
 * OnTab activates only the root at the tab's index and rebuilds that tab's content, so TabRoots
 * must follow eTab order. Each opening starts on the quest tab. List entries reach the window
 * through the static Instance to report selections.
 */
using Zensator;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Zensator.Game.DreamFantasia
{
	public class DfWindow_DinoBook : JWindow_base
	{
		/// <summary>
		/// Assigned in Awake, so it refers to the window that awoke most recently.
		/// </summary>
		public static DfWindow_DinoBook Instance;

		public enum eTab
		{
			StoryLog = 0,
			Quest = 1,
			DinoBook = 2,
			Learning = 3,
			Max,
		};
		/// <summary>
		/// Indexed by eTab value; its length sets how many roots OnTab toggles.
		/// </summary>
		public GameObject[] TabRoots = new GameObject[4];

		private eTab _currentTab;
		public eTab CurrentTab { get { return _currentTab; } }

		[Serializable]
		public class NStoryLog
		{
			public Text[] Titles;
			public Text DetailStory;
		};
		public NStoryLog StoryLog = new NStoryLog();

		[Serializable]
		public class NQuest
		{
			public Transform ListViewRoot_Quest;
			public GameObject ListViewPrefab_Quest;
		};
		public NQuest Quest = new NQuest();

		[Serializable]
		public class NDinoBook
		{
			public Transform ListViewRoot;
			public GameObject ListViewPrefab;
			public RawImage DetailPreview;
			public Text DetailText;
		};
		public NDinoBook DinoBook = new NDinoBook();

		[Serializable]
		public class NLearning
		{
			public Text[] ValueTexts;
			public Image[] Values;
		};
		public NLearning Learning = new NLearning();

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
				case eTab.StoryLog:
					RefreshStoryLog();
					break;
				case eTab.Quest:
					RefreshQuest();
					break;
				case eTab.DinoBook:
					RefreshDinoBook();
					break;

				case eTab.Learning:
					RefreshLearning();
					break;

				default:
					break;
			}
		}

		public void RefreshStoryLog()
		{
			StoryLog.Titles[0].text = "Ep.1 제목";
			StoryLog.Titles[1].text = "Ep.2 제목";
			StoryLog.Titles[2].text = "Ep.3 제목";
			StoryLog.Titles[3].text = "Ep.4 제목";
		}
		/// <summary>
		/// The index must be a valid index into Titles; the detail text is the chosen title plus a
		/// fixed suffix.
		/// </summary>
		public void OnClick_StoryLog(int index)
		{
			StoryLog.DetailStory.text = StoryLog.Titles[index].text + " 스토리";
		}

		public void RefreshQuest()
		{
			var userID = JNetDataCenter.ClientInstance.UserID;
			// Only Mission and Achievement quests are listed here; Normal and LearningMission
			// quests are skipped.
			var es = JGameDataInfoManager.Instance.Quests.Where(m => { return m.QuestType == eQuestType.Mission || m.QuestType == eQuestType.Achievement; });
			// Old entries are destroyed first so repeated refreshes do not stack duplicates.
			JUtil.DestroyAllChildren(Quest.ListViewRoot_Quest, false);
			foreach (var item in es)
			{
				var listItem = AddListItem<DfListItem_Mission>(Quest.ListViewPrefab_Quest, Quest.ListViewRoot_Quest);
				listItem.Initialize(item);
			}
		}

		public void RefreshDinoBook()
		{
			var userID = JNetDataCenter.ClientInstance.UserID;
			// Only avatar definitions flagged as monster characters appear in the book.
			var items = JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar).Values.Cast<JDataInfo_Avatar>().Where(m => { return m.IsMonsterCharacter; });
			JUtil.DestroyAllChildren(DinoBook.ListViewRoot, false);
			foreach (var item in items)
			{
				var listItem = AddListItem<DfListItem_DinoBook>(DinoBook.ListViewPrefab, DinoBook.ListViewRoot);
				listItem.Initialize(item);
			}
		}

		/// <summary>
		/// Called by a DfListItem_DinoBook click and shows that entry's description.
		/// </summary>
		public void SelectDinoBook(DfListItem_DinoBook listItem)
		{
			DinoBook.DetailText.text = listItem.DataInfo.Desc;
		}

		public void RefreshLearning()
		{
			var learningState = JNetDataCenter.ClientInstance.NetLearningState;

			Learning.ValueTexts[0].text = "1";
			Learning.ValueTexts[1].text = "1 / 10";
			Learning.ValueTexts[2].text = "0";
			Learning.ValueTexts[3].text = "0";
			Learning.ValueTexts[4].text = "0";

			// Each server learning value fills one bar, so Values needs at least as many images as
			// LearningValues has entries.
			for (int i = 0; i < learningState.LearningValues.Length; ++i)
			{
				var value = learningState.LearningValues[i];
				Learning.Values[i].fillAmount = value;
			}
		}
	}
}
