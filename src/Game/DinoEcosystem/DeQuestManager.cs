/*
 * Tracks quests and counts their progress as field units are placed. OnEnable rebuilds three fixed
 * quests and subscribes to OnAddGameObject. Each added unit runs CheckComplete on every active,
 * unfinished quest; this bumps a counter and raises OnPreCompleteQuest once the goal is reached. A
 * quest only moves to the completed set when CompleteQuest is called for it, and SaveData and
 * LoadData save and restore the completed keys.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeQuestManager : MonoBehaviour
    {
        static public DeQuestManager Instance;

        private Queue<NQuest> _allQuest = new Queue<NQuest>();
        private Dictionary<int, NQuest> _activeQuest = new Dictionary<int, NQuest>();
        public Dictionary<int, NQuest> ActiveQuests { get { return _activeQuest; } }

        private Dictionary<int, NQuest> _completeQuest = new Dictionary<int, NQuest>();
        public Dictionary<int, NQuest> CompleteQuests { get { return _completeQuest; } }

        public NQuest FindActiveQuest(int questKey)
        {
            NQuest quest = null;
            _activeQuest.TryGetValue(questKey, out quest);
            return quest;
        }
        public NQuest FindCompleteQuest(int questKey)
        {
            NQuest quest = null;
            _completeQuest.TryGetValue(questKey, out quest);
            return quest;
        }   

        /// <summary>
        /// Bits of NQuest.QuestTypeFlag: the event that counts (Install), the unit kind it counts
        /// (Plant, Animal, or None for any), and IntParam when IntParams hold progress and goal.
        /// </summary>
        [System.Flags]
        public enum eQuestTypeFlag
        {
            /// <summary>
            /// None is a bit of its own rather than zero, so a flag of 0 passes no kind check.
            /// </summary>
            None = 1 << 0,
            Install = 1 << 1,
            Plant = 1 << 2,
            Animal = 1 << 3,
            IntParam = 1 << 4,
        }

        /// <summary>
        /// One quest: its flags, optional target keys, progress and goal in IntParams, and reward.
        /// </summary>
        public class NQuest
        {
            public bool IsComplete = false;
            public int Key = 0;
            public int QuestTypeFlag = 0;
            public string Title;
            public Color TitleColor;
            public string Desc;
            public int[] TargetKeys = null;
            public int[] IntParams = null;
            public float[] floatParams = null;
            public int RewardExp;

            public bool CheckComplete(eQuestTypeFlag questTypeFlag, DeFieldUnit fieldUnit)
            {
                // The result is recomputed on each call, so it is reset before the checks.
                IsComplete = false;
                // The quest's own flags must contain the event being reported, here Install.
                if (JBitMask.IsMaskSet(QuestTypeFlag, (int)questTypeFlag))
                {
                    bool bCheckFlag = false;
                    // Unit kinds are tried in the order Plant, Animal, None; None accepts any
                    // unit, so Install|None counts every placement.
                    if (JBitMask.IsMaskSet(QuestTypeFlag, (int)eQuestTypeFlag.Plant) && fieldUnit.IsPlant)
                    {
                        bCheckFlag = true;
                    }
                    else if (JBitMask.IsMaskSet(QuestTypeFlag, (int)eQuestTypeFlag.Animal) && fieldUnit.IsAnimal)
                    {
                        bCheckFlag = true;
                    }
                    else if (JBitMask.IsMaskSet(QuestTypeFlag, (int)eQuestTypeFlag.None))
                    {
                        bCheckFlag = true;
                    }

                    if (bCheckFlag)
                    {
                        bool bIsTarget = false;
                        // A null TargetKeys accepts any unit key; otherwise the unit's Key must be
                        // listed.
                        if (null == TargetKeys)
                        {
                            bIsTarget = true;
                        }
                        else
                        {
                            foreach (var iter in TargetKeys)
                            {
                                if (iter == fieldUnit.Key)
                                {
                                    bIsTarget = true;
                                    break;
                                }
                            }
                        }

                        if(bIsTarget)
                        {
                            // IntParams[0] is progress and IntParams[1] the goal, so IntParams
                            // needs at least two entries.
                            IntParams[0]++;

                            JEventHandler.ExecuteEvent("OnUpdateQuestInfo", Key);
                        }

                        // Example: quest 3000 (Install|Animal, target 3101, goal 3) completes on
                        // the third placed animal with key 3101, when IntParams becomes {3, 3}.
                        if (IntParams[1] <= IntParams[0])
                            IsComplete = true;
                    }
                }

                return IsComplete;
            }
        }

        public void Awake()
        {
            Instance = this;
        }

        public void OnEnable()
        {
            // Each enable starts again from the fixed list and clears completed quests, so
            // LoadData has to run after OnEnable to restore them.
            _activeQuest.Clear();
            _completeQuest.Clear();

            NQuest quest;
            quest = new NQuest();
            quest.Key = 1000;
            quest.QuestTypeFlag = (int)eQuestTypeFlag.Install | (int)eQuestTypeFlag.Plant;
            quest.Title = "[메인] 생태계 조성 I";
            quest.TitleColor = new Color(218f / 255f, 90f / 255f, 29f / 255f);
            quest.Desc = "- 식물을 심자!";
            quest.TargetKeys = null;
            quest.IntParams = new int[] { 0, 7 };
            quest.RewardExp = 30;
            _activeQuest.Add(quest.Key, quest);

            quest = new NQuest();
            quest.Key = 2000;
            quest.QuestTypeFlag = (int)eQuestTypeFlag.Install | (int)eQuestTypeFlag.Animal;
            quest.Title = "[메인] 생태계 조성 II";
            quest.TitleColor = new Color(23f / 255f, 139f / 255f, 186f / 255f);
            quest.Desc = "- 동물을 배치!";
            quest.TargetKeys = null;
            quest.IntParams = new int[] { 0, 5 };
            quest.RewardExp = 20;
            _activeQuest.Add(quest.Key, quest);

            quest = new NQuest();
            quest.Key = 3000;
            quest.QuestTypeFlag = (int)eQuestTypeFlag.Install | (int)eQuestTypeFlag.Animal;
            quest.Title = "[메인] 병아리는 귀여워 I";
            quest.TitleColor = new Color(201f / 255f, 153f / 255f, 21f / 255f);
            quest.Desc = "- 병아리를 3마리 배치!";
            quest.TargetKeys = new int[] { 3101 };
            quest.IntParams = new int[] { 0, 3 };
            quest.RewardExp = 5;
            _activeQuest.Add(quest.Key, quest);

            // Paired with the UnregisterEvent call in OnDisable.
            JEventHandler.RegisterEvent<DeFieldUnit>("OnAddGameObject", OnAddGameObject);
        }

        public void OnDisable()
        {
            JEventHandler.UnregisterEvent<DeFieldUnit>("OnAddGameObject", OnAddGameObject);
        }

        public void CompleteQuest(int questKey)
        {
            NQuest quest;
            // Does nothing unless the quest is still active and CheckComplete has marked it
            // complete; a quest finished through LoadData is no longer active.
            if (_activeQuest.TryGetValue(questKey, out quest) && true == quest.IsComplete)
            {
                _activeQuest.Remove(questKey);
                // The key check stops a duplicate Add from throwing if the key is already in the
                // completed set.
                if (false == _completeQuest.TryGetValue(questKey, out var _))
                {
                    _completeQuest.Add(questKey, quest);
                }

                JEventHandler.ExecuteEvent("OnCompleteQuest", questKey);
            }
        }

        public void OnAddGameObject(DeFieldUnit fieldUnit)
        {
            if (0 == _activeQuest.Count)
                return;

            foreach (var iter in _activeQuest.Values)
            {
                // Finished quests are skipped, so their counters stop at the goal and
                // OnPreCompleteQuest fires only once per quest before CompleteQuest moves it.
                if(false == iter.IsComplete)
                {
                    if (iter.CheckComplete(eQuestTypeFlag.Install, fieldUnit))
                    {
                        JEventHandler.ExecuteEvent("OnPreCompleteQuest", iter.Key);
                    }
                }
            }
        }

        public QuestData SaveData()
        {
            var completeQuests = CompleteQuests;
            int nCount = completeQuests.Count;
            // Returns null rather than an empty record when nothing is complete; LoadData accepts
            // that null.
            if (0 >= nCount) 
                return null;

            QuestData data = new QuestData();
            data.CompleteQuestKeys = new int[nCount];
            int nIdx = 0;
            foreach (var iter in completeQuests)
            {
                // Keys come out in dictionary enumeration order.
                data.CompleteQuestKeys[nIdx++] = iter.Key;
            }

            return data;
        }

        public void LoadData(QuestData data)
        {
            if (null == data) return;

            foreach (var iter in data.CompleteQuestKeys)
            {
                // Keys not among the active quests are ignored, and moved quests keep IsComplete
                // false.
                if (_activeQuest.TryGetValue(iter, out var quest))
                {
                    _activeQuest.Remove(iter);

                    if (false == _completeQuest.TryGetValue(iter, out var _))
                    {
                        _completeQuest.Add(iter, quest);
                    }
                }
            }
        }
    }
}
