/*
 * Drives client-side quests. Quest, NPC-dialog and reward strings are evaluated through a
 * DynamicExpresso interpreter. Game events update kill and item records, open NPC dialog windows
 * or clear quests. Awake publishes the instance and builds the interpreter, whose only variable x
 * is an NConditionInterpreterService sharing this system's NQuestConditionState object, so values
 * OnEvent or QuestClearReward write there are seen by the scripts. A condition such as
 * "KillMonster(10, 5)" is run as x.KillMonster(10, 5). Quest records live in
 * JNetDataCenter.ClientInstance; changes are sent through JGameNetClient, and the returned quest
 * replaces the local copy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DynamicExpresso;
using UnityEngine;

namespace Zensator.Game
{
    public class JQuestSystem : JObject
    {
        /// <summary>
        /// Mutable state shared with the interpreter service: the last NPC met and the reward text
        /// that Item calls build up.
        /// </summary>
        public class NQuestConditionState
        {
            public long MeetNpc;
	        public void Reset()
	        {
		        MeetNpc = 0;
                RewardMessage = "";
	        }
            public string RewardMessage = "";
        }
        /// <summary>
        /// Its public members are what condition and reward scripts can call after the "x." prefix;
        /// the bool members serve as conditions, and the void members Item and Exp act as rewards.
        /// </summary>
        public class NConditionInterpreterService
        {
            private NQuestConditionState _conditionState;

            public NConditionInterpreterService(NQuestConditionState state)
            {
                _conditionState = state;
            }
            public JNetDataCenter NetDataCenter => JNetDataCenter.ClientInstance;
            public JNetData_UserRecord NetUserRecord => NetDataCenter.NetUserRecord;
            public List<JNetData_Quest> NetQuests => NetDataCenter.Quests;
            public long AvatarID => NetDataCenter.MyAvatarID;

            public bool CheckQuestClear(int questKey)
            {
                // Counts any quest state whose enum value is at least QuestClear, so the result
                // depends on the declaration order of eQuestState.
                return NetDataCenter.Quests.Any(m => m.QuestKey == questKey && m.State >= eQuestState.QuestClear);
            }

            public bool CheckEnterField(string fieldName)
            {
                return JFieldScene.ClientInstance.FieldName == fieldName;
            }

            public bool MeetNpc(long npcId)
            {
                // True only for the NPC recorded by the most recent MeetNpc event; meeting another
                // NPC replaces it.
                return _conditionState.MeetNpc == npcId;
            }

            public bool KillMonster(int monsterKey, int count)
            {
                // Compares against the counter that OnEvent raises by one per KillNpc event; three
                // recorded kills checked against a count of 5 gives false.
                return GetKillMonsterCount(monsterKey) >= count;
            }

            public int GetKillMonsterCount(int monsterKey)
            {
                return NetUserRecord.MonsterKillCount.GetValue(monsterKey, 0);
            }

            public int GetItemCount(int itemKey)
            {
                return NetUserRecord.ItemCounts.GetValue(itemKey, 0);
            }

            public bool CollectItem(int itemKey, int count)
            {
                return GetItemCount(itemKey) >= count;
            }

            public void Item(int itemKey, int count = 1)
            {
                Debug.Log("[Item]" + itemKey);
                // The storage task goes to WrapErrors and is not awaited, so the reward line below
                // is appended before the request finishes.
                JGameNetClient.AddStorageItem(AvatarID, itemKey, count).WrapErrors();
                var diItem = JGameDataInfoManager.FindItem(itemKey);
                _conditionState.RewardMessage += $"{diItem.Name}를 획득하였습니다.";
            }

            public void Exp(int value)
            {
                Debug.Log("[Exp]" + value);
                // Raises the local avatar's experience directly, with no server call made here.
                NetDataCenter.MyAvatar.AvatarStatus.IncreateExp(value);
            }

        }

        public static JQuestSystem Instance;
        public JNetDataCenter NetDataCenter => JNetDataCenter.ClientInstance;
        public JNetData_UserRecord NetUserRecord => NetDataCenter.NetUserRecord;
        public List<JNetData_Quest> NetQuests => NetDataCenter.Quests;
        public IEnumerable<JDataInfo_Quest> DataInfoQuests => JGameDataInfoManager.Instance.Quests;

        /// <summary>
        /// Created in initConditionInterpreter, so CheckCondition and QuestClearReward need Awake
        /// to have run first.
        /// </summary>
        protected DynamicExpresso.Interpreter _conditionInterpreter;
        /// <summary>
        /// This same instance is handed to the interpreter service, so replacing it after
        /// initConditionInterpreter would cut the scripts off from the state OnEvent writes.
        /// </summary>
        protected NQuestConditionState _conditionState = new();

        public override void Awake()
        {
            base.Awake();
            Instance = this;
            initConditionInterpreter();
        }

        /// <summary>
        /// For each Mission or Achievement quest without a local record, adds one in Play state
        /// with QuestID 0, so it is tracked without a server round trip; existing records in any
        /// state are left alone.
        /// </summary>
        public void RegisterAllMissionNetDatas()
        {
            foreach (var diQuest in DataInfoQuests)
            {
                if (diQuest.QuestType != eQuestType.Mission &&
                    diQuest.QuestType != eQuestType.Achievement)
                    continue;

                var netQuest = NetQuests.Any(m => m.QuestKey == diQuest.QuestKey);
                if (!netQuest)
                {
                    NetQuests.Add(new JNetData_Quest {
                        QuestID = 0,
                        QuestKey = diQuest.QuestKey,
                        State = eQuestState.Play,
                        UserID = NetDataCenter.UserID,
                        });
                }
            }
        }

        public virtual void OnEnable()
        {
            // Each completed field load becomes an EnterField quest event for the local avatar.
            this.RegisterGlobalEvent<JFieldScene>(JGameEvents.OnFieldLoadComplete, @field => {
                this.OnEvent(eQuestEvent.EnterField, JNetDataCenter.ClientInstance.MyAvatar, @field);
            }, eEntityEventAutoRemove.Disable);
        }

        protected virtual void initConditionInterpreter()
        {
            // x is the only variable, which is why every condition and reward string is prefixed
            // with "x." before Eval.
            _conditionInterpreter = new Interpreter()
                .SetVariable("x", new NConditionInterpreterService(_conditionState));
        }

        public bool CheckCondition(string condition)
        {
            // An empty condition always passes, and a literal that bool.TryParse accepts in any
            // casing skips the interpreter, so "False" returns false.
            if (condition.IsEmpty())
                return true;

            if (bool.TryParse(condition, out var value))
                return value;

            // Anything else is evaluated as a member access on x and unboxed to bool, so a script
            // that returns another type throws InvalidCastException.
            return (bool)_conditionInterpreter.Eval("x." + condition);
        }

        public bool CheckCompleteCondition(JDataInfo_Quest diQuest)
        {
            return CheckCondition(diQuest.CompleteCondition);
        }

        public bool CheckAcceptCondition(JDataInfo_Quest newQuest)
        {
            return CheckCondition(newQuest.AcceptConditions);
        }
        public bool CheckNpcDialogCondition(JDataInfo_NpcDialog diNpcDialog)
        {
            return CheckCondition(diNpcDialog.Condition);
        }


        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions; KillNpc and
        /// GetItem run one completion pass after the switch.
        /// </summary>
        public async void OnEvent(eQuestEvent questEvent, JAvatar sender, object target)
        {
            // noneLocalFieldOwner에선 처리하지 않음.
            if (JEngineBase.IsNetServer) return;

            // Only KillNpc and GetItem set this flag; MeetNpc checks completion itself, limited to
            // the NPC just met.
            bool checkCompleteCondition = false;
            switch(questEvent)
            {
            // Priority: clear a Play quest that this NPC completes and whose condition holds, else
            // offer the first unowned quest this NPC starts that may be accepted, else show a Play
            // quest this NPC started, else show the NPC's dialogs whose conditions pass.
            case eQuestEvent.MeetNpc:
                {
                    var npcID = (target as JVillageNpc).NpcID;
                    // Recorded before the lookups so that x.MeetNpc(id) inside the completion and
                    // accept conditions sees this NPC.
                    _conditionState.MeetNpc = npcID;

                    var questClear = NetQuests.FirstOrDefault(m => m.State == eQuestState.Play &&
                                                                   m.DataInfo.CompleteNpcID == npcID &&
                                                                   CheckCompleteCondition(m.DataInfo));
                    if (questClear!=null)
                    {
                        JLogger.Write("OnQuestComplete");
                        // The clear is awaited before the window opens; OpenQuestComplete gets the
                        // local object, already set to QuestClear, while NetQuests now holds the
                        // server's returned copy.
                        await this.ClearQuest(questClear);
                        var windownpcDialog = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_NpcDialog>(true);
                        windownpcDialog.OpenQuestComplete(questClear);
                    }
                    else
                    {
                        var newQuest = JGameDataInfoManager.Instance.Quests.FirstOrDefault(m => m.StartNpcID == npcID &&
                                                                                                !NetDataCenter.ExistQuest(m.QuestKey) &&
                                                                                                CheckAcceptCondition(m));
                        if (newQuest != null)
                        {
                            var windownpcDialog = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_NpcDialog>(true);
                            // autoAccept false leaves acceptance to the player, unlike the
                            // EnterField offer below.
                            windownpcDialog.OpenNewQuest(newQuest, autoAccept:false);
                        }
                        else
                        {
                            var proceedingQuest = NetQuests.FirstOrDefault(m => m.State == eQuestState.Play &&
                                                                                m.DataInfo.StartNpcID == npcID);
                            if (proceedingQuest != null)
                            {
                                var windownpcDialog = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_NpcDialog>(true);
                                windownpcDialog.OpenProceedingQuest(proceedingQuest);
                            }
                            else
                            {
                                var diNpcDialogs = JGameDataInfoManager.Instance.GetNpcDialogs(npcID)
                                                                       .Where(m => CheckNpcDialogCondition(m))
                                                                       .ToList();
                                if (!diNpcDialogs.IsNullOrEmpty())
                                {
                                    var windownpcDialog = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_NpcDialog>(true);
                                    windownpcDialog.Open(diNpcDialogs);
                                }
                            }

                        }
                    }
                }
                break;

            case eQuestEvent.KillNpc:
                {
                    var targetAvatar = target as JAvatar;
                    // Both the per-key kill counter and the total kill counter rise by one for
                    // this AvatarKey, so 4 becomes 5 in each; the record is saved and awaited
                    // before the completion check reads it.
                    var killCount = NetUserRecord.MonsterKillCount.GetOrNew(targetAvatar.AvatarKey) + 1;
                    NetUserRecord.MonsterKillCount.SetValue(targetAvatar.AvatarKey, killCount);
                    var totalKillCount = NetUserRecord.MonsterTotalKillCount.GetOrNew(targetAvatar.AvatarKey) + 1;
                    NetUserRecord.MonsterTotalKillCount.SetValue(targetAvatar.AvatarKey, totalKillCount);
                    await JGameNetClient.UpdateUserRecord(NetUserRecord);
                    checkCompleteCondition = true;
                }
                break;
            case eQuestEvent.GetItem:
                {
                    var item = target as JFieldItem;
                    // The item counter for this ItemKey rises by one and is saved before the
                    // completion check, which CollectItem conditions then read.
                    var itemCount = NetUserRecord.ItemCounts.GetOrNew(item.ItemKey) + 1;
                    NetUserRecord.ItemCounts.SetValue(item.ItemKey, itemCount);
                    await JGameNetClient.UpdateUserRecord(NetUserRecord);
                    checkCompleteCondition = true;
                }
                break;
            case eQuestEvent.EnterField:
                {
                    var fieldScene = (JFieldScene)target;
                    JLogger.Write("[Quest]EnterField:" + fieldScene.FieldName);
                    // Only quests whose StartNpcID is 0 are offered here, and they are accepted
                    // automatically instead of through an NPC.
                    var newQuest = JGameDataInfoManager.Instance.Quests.FirstOrDefault(
                           m => m.StartNpcID == 0 && !NetDataCenter.ExistQuest(m.QuestKey) && CheckAcceptCondition(m));
                    if (newQuest != null)
                    {
                        var windownpcDialog = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_NpcDialog>(true);
                        windownpcDialog.OpenNewQuest(newQuest, autoAccept:true);
                    }

                }
                break;
            case eQuestEvent.ClearDungeon:
                break;

            }

            if (checkCompleteCondition)
            {
                // At most one quest is cleared per event, the first Play quest whose completion
                // condition now holds; another satisfied quest waits for a later event.
                var clearQuest = NetQuests.FirstOrDefault(m => m.State == eQuestState.Play && CheckCompleteCondition(m.DataInfo));
                if (clearQuest != null)
                {
                    await this.ClearQuest(clearQuest);
                }
            }
        }

        /// <summary>
        /// The QuestClear state is set before the await, so it stays on the local object even if
        /// the update throws; on success the local entry is swapped for the server's copy.
        /// </summary>
        public async Task ClearQuest(JNetData_Quest netQuest)
        {
            JLogger.Write("Quest Clear");
            netQuest.State = eQuestState.QuestClear;
            var updatedQuest = await JGameNetClient.UpdateQuest(netQuest);
            NetQuests.Remove(netQuest);
            NetQuests.Add(updatedQuest);
        }

        /// <summary>
        /// Clears RewardMessage, runs each non-empty base reward through the interpreter, so
        /// "Item(100, 2)" becomes x.Item(100, 2), and returns the text that Item calls appended.
        /// After each reward the quest is set to RewardComplete and replaced by the server's copy,
        /// which later iterations then send.
        /// </summary>
        public async Task<string> QuestClearReward(JNetData_Quest netQuest)
        {
            var baseRewards = netQuest.DataInfo.BaseRewards;
            _conditionState.RewardMessage = "";
            foreach (var reward in baseRewards)
            {
                if (!reward.IsEmpty())
                {
                    _conditionInterpreter.Eval("x." + reward);
                    netQuest.State = eQuestState.RewardComplete;
                    netQuest = await JGameNetClient.UpdateQuest(netQuest);
                }
            }
            return _conditionState.RewardMessage;
        }
    }
}
