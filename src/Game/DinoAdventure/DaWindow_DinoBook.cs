/*
 * A tabbed window with story log, quest, dinosaur book and learning pages. Each time a tab opens,
 * OnTab switches the visible root and rebuilds that page's content from client and game data. The
 * static Instance is set in Awake so list rows can call back into the window: DaListItem_DinoBook
 * calls SelectDinoBook. Quest and dinosaur book lists are rebuilt from scratch on each visit by
 * destroying the old rows first. The window always opens on the quest tab.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoAdventure
{
    public class DaWindow_DinoBook : JWindow_base
    {
        /// <summary>
        /// The last window whose Awake ran. List rows reach the window through this field.
        /// </summary>
        public static DaWindow_DinoBook Instance;

        /// <summary>
        /// The order must match TabRoots: each value is used as an index into that array, and Max
        /// sets its size.
        /// </summary>
        public enum eTab
        {
            StoryLog,
            Quest,
            DinoBook,
            Learning,

            Max,
        }

        [System.Serializable]
        public class NStoryLog
        {
            public Text[] Titles;
            public Text DetailStory;
        }
        
        [System.Serializable]
        public class NQuest
        {
            public Transform ListViewRoot_Quest;
            public GameObject ListViewPrefab_Quest;
        }

        [System.Serializable]
        public class NDinoBook
        {
            public Transform ListViewRoot;
            public GameObject ListViewPrefab;
            public RawImage DetailPreview;
            public Text DetailText;
        }

        [System.Serializable]
        public class NLearning
        {
            public Text[] ValueTexts;
            public Image[] Values;
        }

        /// <summary>
        /// One root per tab, in eTab order. OnTab activates only the one at the chosen index.
        /// </summary>
        public GameObject[] TabRoots = new GameObject[(int)eTab.Max];
        public NStoryLog StoryLog = new NStoryLog();
        public NQuest Quest = new NQuest();
        public NDinoBook DinoBook = new NDinoBook();
        public NLearning Learning = new NLearning();

        private eTab _currentTab;

        public eTab CurrentTab { get { return _currentTab; } }

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        /// <summary>
        /// Runs on every enable, so the quest list is rebuilt each time the window is shown.
        /// </summary>
        public void OnEnable()
        {
            OnTab((int)eTab.Quest);
        }

        /// <summary>
        /// This overload takes an int for UI bindings and casts it to the enum. For example, 2
        /// becomes eTab.DinoBook.
        /// </summary>
        public void OnTab(int tab)
        {
            OnTab((eTab)tab);
        }

        public void OnTab(eTab tab)
        {            
            _currentTab = tab;

            // Every root is visited, so the tab that was open before is turned off without
            // tracking it.
            for (int i = 0; i < TabRoots.Length; i++)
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
            }
        }

        public void RefreshStoryLog()
        {
            // Fixed titles go into the first four Titles entries, so the array needs at least four
            // elements.
            StoryLog.Titles[0].text = "Ep.1 제목";
            StoryLog.Titles[1].text = "Ep.2 제목";
            StoryLog.Titles[2].text = "Ep.3 제목";
            StoryLog.Titles[3].text = "Ep.4 제목";
        }

        public void OnClick_StoryLog(int index)
        {
            // The detail text is built from the title already shown. The index has to be within
            // Titles.
            StoryLog.DetailStory.text = StoryLog.Titles[index].text + " 스토리";
        }

        public void RefreshQuest()
        {
            long userID = JNetDataCenter.ClientInstance.UserID;

            // Only Mission and Achievement quests are listed. Other quest types in the game data
            // are left out.
            var diValues = JGameDataInfoManager.Instance.Quests.Where(m => m.QuestType == eQuestType.Mission || m.QuestType == eQuestType.Achievement);
            // Old rows are removed before adding new ones, so going back to the tab does not
            // duplicate entries.
            JUtil.DestroyAllChildren(Quest.ListViewRoot_Quest, false);
            foreach (var di in diValues)
            {
                JWindow_base.AddListItem<DaListItem_Quest>(Quest.ListViewPrefab_Quest, Quest.ListViewRoot_Quest, true)
                            .Initialize(di);
            }
        }

        public void RefreshDinoBook()
        {
            long userID = JNetDataCenter.ClientInstance.UserID;


            // All avatar data entries are read from the game data, and only those marked as
            // monster characters are kept as book entries.
            var dinos = JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar)
                                            .Values
                                            .Cast<JDataInfo_Avatar>()
                                            .Where(m => m.IsMonsterCharacter);

            JUtil.DestroyAllChildren(DinoBook.ListViewRoot, false);

            foreach (var dino in dinos)
            {
                JWindow_base.AddListItem<DaListItem_DinoBook>(DinoBook.ListViewPrefab, DinoBook.ListViewRoot, true)
                            .Initialize(dino);                
            }
        }

        public void SelectDinoBook(DaListItem_DinoBook listItem)
        {
            // Only the description text changes. DetailPreview is not updated here.
            DinoBook.DetailText.text = listItem.DataInfo.Desc;
        }

        public void RefreshLearning()
        {
            JNetData_LearningState netLearning = JNetDataCenter.ClientInstance.NetLearningState;

            // These five labels get fixed text. Only the fill bars below come from the player's
            // learning state.
            Learning.ValueTexts[0].text = $"1";
            Learning.ValueTexts[1].text = $"1 / 10";
            Learning.ValueTexts[2].text = $"0";
            Learning.ValueTexts[3].text = $"0";
            Learning.ValueTexts[4].text = $"0";

            // The loop runs over the learning values, so Values needs at least that many images.
            // Each value is used directly as a fill amount between 0 and 1.
            for (int i = 0; i < netLearning.LearningValues.Length; i++)
            {
                float value = netLearning.LearningValues[i];
                Learning.Values[i].fillAmount = value;
            }
        }

    }
}
