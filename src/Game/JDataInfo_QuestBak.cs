/*
 * Defines a quest record that reports itself as eDataInfoType.Quest, plus its condition and reward
 * row types, each mapped to table columns. After loading, a quest appends itself to the quest
 * group named by QuestGroupKey, so group membership is built from the quest side. The quest's
 * condition and reward lists start empty. Reward rows can be found or removed by Group, Key or
 * Value, and each set of matches is gathered first and then removed. Adds refuse an item already
 * present, and positional helpers return null or false when the index is out of range.
 */
using System;
using System.Collections.Generic;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[Serializable]
	[Table(new int[]
	{
		0
	})]
	public class JDataInfo_QuestBak : JDataInfo_CategoryBase
	{
		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.Quest;
			}
		}

		// Adds this quest to its group's lstQuest when the group exists; with no group for
		// QuestGroupKey, the quest is attached nowhere. There is no duplicate check, so running
		// this twice on the same quest adds it twice.
		public override void OnDeserialized()
		{
			C9DataInfoQuestGroup questGroup = JGameDataInfoManager.FindQuestGroup(QuestGroupKey);
			if (questGroup != null)
			{
				questGroup.lstQuest.Add(this);
			}
		}
		
		// Returns true when the index is outside 0..Count-1, and callers treat that as failure.
		private bool CheckConditionInfoContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstConditionInfo.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckConditionInfoData(JDataInfo_QuestConditionInfo CheckData)
		{
			return lstConditionInfo.Contains(CheckData);
		}

		public int FindCondotionInfoDataContainerIndex(JDataInfo_QuestConditionInfo FindData)
		{
			return lstConditionInfo.FindIndex((JDataInfo_QuestConditionInfo x) => x == FindData);
		}

		public JDataInfo_QuestConditionInfo FindConditionInfoData(int iIndex)
		{
			JDataInfo_QuestConditionInfo result;
			if (CheckConditionInfoContainerIndex(iIndex))
			{
				result = null;
			}
			else
			{
				result = lstConditionInfo[iIndex];
			}
			return result;
		}

		// Returns the first condition with that DependentIndex, or null. Passing -1 matches the
		// first condition whose DependentIndex stayed at its default.
		public JDataInfo_QuestConditionInfo FindConditionInfoData_DependentIndex(int iDependentIndex)
		{
			return lstConditionInfo.Find((JDataInfo_QuestConditionInfo x) => x.DependentIndex == iDependentIndex);
		}

		public bool AddConditionInfoData(JDataInfo_QuestConditionInfo AddData)
		{
			bool result;
			if (CheckConditionInfoData(AddData))
			{
				result = false;
			}
			else
			{
				lstConditionInfo.Add(AddData);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_ConditionInfoData()
		{
			lstConditionInfo.Clear();
			return true;
		}

		public bool RemoveConditionInfoData(JDataInfo_QuestConditionInfo RemoveData)
		{
			return lstConditionInfo.Remove(RemoveData);
		}

		// Removes only the first matching condition. With no match, Remove receives null and
		// normally returns false.
		public bool RemoveConditionInfoData_DependentIndex(int iDependentIndex)
		{
			return lstConditionInfo.Remove(FindConditionInfoData_DependentIndex(iDependentIndex));
		}

		// Positional overload that returns false for an out-of-range index.
		public bool RemoveConditionInfoData(int iIndex)
		{
			bool result;
			if (CheckConditionInfoContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				lstConditionInfo.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		// Returns true when the index is out of range for lstRewardInfo.
		private bool CheckRewardInfoContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= lstRewardInfo.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckRewardInfoData(JDataInfo_QuestRewardInfo CheckData)
		{
			return lstRewardInfo.Contains(CheckData);
		}

		public int FindRewardInfoDataContainerIndex(JDataInfo_QuestRewardInfo FindData)
		{
			return lstRewardInfo.FindIndex((JDataInfo_QuestRewardInfo x) => x == FindData);
		}

		public JDataInfo_QuestRewardInfo FindRewardInfoData(int iIndex)
		{
			JDataInfo_QuestRewardInfo result;
			if (CheckRewardInfoContainerIndex(iIndex))
			{
				result = null;
			}
			else
			{
				result = lstRewardInfo[iIndex];
			}
			return result;
		}

		// Returns the entry that compares == to FindData, or null when none does.
		public JDataInfo_QuestRewardInfo FindRewardInfoData(JDataInfo_QuestRewardInfo FindData)
		{
			return lstRewardInfo.Find((JDataInfo_QuestRewardInfo x) => x == FindData);
		}

		// FindAll builds a new list, so callers may change it without touching lstRewardInfo. An
		// empty list means no match.
		public List<JDataInfo_QuestRewardInfo> FindRewardInfoData_Group(int iGroup)
		{
			return lstRewardInfo.FindAll((JDataInfo_QuestRewardInfo x) => x.Group == iGroup);
		}

		public List<JDataInfo_QuestRewardInfo> FindRewardInfoData_Key(int iKey)
		{
			return lstRewardInfo.FindAll((JDataInfo_QuestRewardInfo x) => x.Key == iKey);
		}

		public List<JDataInfo_QuestRewardInfo> FindRewardInfoData_Value(int iValue)
		{
			return lstRewardInfo.FindAll((JDataInfo_QuestRewardInfo x) => x.Value == iValue);
		}

		public bool AddRewardInfoData(JDataInfo_QuestRewardInfo AddData)
		{
			bool result;
			if (CheckRewardInfoData(AddData))
			{
				result = false;
			}
			else
			{
				lstRewardInfo.Add(AddData);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_RewardInfoData()
		{
			lstRewardInfo.Clear();
			return true;
		}

		public bool RemoveRewardInfoData(int iIndex)
		{
			bool result;
			if (CheckRewardInfoContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				lstRewardInfo.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveRewardInfoData(JDataInfo_QuestRewardInfo RemoveData)
		{
			return lstRewardInfo.Remove(RemoveData);
		}

		// Loops over the copy returned by FindAll, so removing from lstRewardInfo inside the loop
		// does not disturb the enumeration. With rewards in groups [1, 2, 1], group 1 removes two
		// entries, leaves one and returns true; group 3 returns false.
		public bool RemoveRewardInfoData_Group(int iGroup)
		{
			List<JDataInfo_QuestRewardInfo> list = FindRewardInfoData_Group(iGroup);
			bool result;
			if (list.Count == 0)
			{
				result = false;
			}
			else
			{
				foreach (JDataInfo_QuestRewardInfo data in list)
				{
					lstRewardInfo.Remove(data);
				}
				result = true;
			}
			return result;
		}

		// Same gather-then-remove pattern, matching the Key field.
		public bool RemoveRewardInfoData_Key(int iKey)
		{
			List<JDataInfo_QuestRewardInfo> list = FindRewardInfoData_Key(iKey);
			bool result;
			if (list.Count == 0)
			{
				result = false;
			}
			else
			{
				foreach (JDataInfo_QuestRewardInfo data in list)
				{
					lstRewardInfo.Remove(data);
				}
				result = true;
			}
			return result;
		}

		// Same gather-then-remove pattern, matching the Value field.
		public bool RemoveRewardInfoData_Value(int iValue)
		{
			List<JDataInfo_QuestRewardInfo> list = FindRewardInfoData_Value(iValue);
			bool result;
			if (list.Count == 0)
			{
				result = false;
			}
			else
			{
				foreach (JDataInfo_QuestRewardInfo data in list)
				{
					lstRewardInfo.Remove(data);
				}
				result = true;
			}
			return result;
		}

		// Columns start at 6 here. QuestGroupKey is the key that OnDeserialized uses to find the
		// group.
		[Column(6)]
		public int QuestGroupKey;

		[Column(7)]
		public int MapKey;

		[Column(8)]
		public int PrevQuestKey;

		[Column(9)]
		public int NextQuestKey;

		[Column(10)]
		public int NextQuestGroupKey;

		[Column(11)]
		public int GiveSpeechKey;

		[Column(12)]
		public int FinishSpeechKey;

		[Column(13)]
		public int GiverNPCKey;

		[Column(14)]
		public int FinisherNPCKey;
		
		[Column(15)]
		public string Desc;

		[Column(16)]
		public List<int> Class = new List<int>();

		[Column(17)]
		public int Level;

		[Column(18)]
		public bool IsDelete;

		[Column(19)]
		public bool IsRepeat;

		[Column(20)]
		public int Deadline;

		[Column(21)]
		public List<int> lstStartGiveItemKey = new List<int>();

		[Column(22)]
		public int ExpReward;

		[Column(23)]
		public int SkillPointReward;

		// Not bound to a column; this list and lstRewardInfo are filled only through the helpers
		// above.
		public List<JDataInfo_QuestConditionInfo> lstConditionInfo = new List<JDataInfo_QuestConditionInfo>();

		public List<JDataInfo_QuestRewardInfo> lstRewardInfo = new List<JDataInfo_QuestRewardInfo>();
	}

	/// <summary>
	/// One quest condition row mapped to columns 0 to 8. DependentIndex is -1 until a value is
	/// assigned.
	/// </summary>
	[Serializable]
	[Table(new int[]
	{
		0
	})]
	public class JDataInfo_QuestConditionInfo:JDataInfo
	{
		[Column(0)]
		public int ExcelParseKey;

		[Column(1)]
		public eQuestCondition QuestConditionType;

		[Column(2)]
		public int Value;

		[Column(3)]
		public bool RemoveItem;

		[Column(4)]
		public int DependentIndex = -1;

		[Column(5)]
		public int NPCKey;

		[Column(6)]
		public int SpeechKey;

		[Column(7)]
		public List<int> lstKey = new List<int>();

		[Column(8)]
		public string Desc;
	}

	/// <summary>
	/// One quest reward row mapped to columns 0 to 5. Group, Key and Value are the fields that the
	/// quest's bulk lookup and removal helpers match on.
	/// </summary>
	[Serializable]
	[Table(new int[]
	{
		0
	})]
	public class JDataInfo_QuestRewardInfo:JDataInfo
	{
		[Column(0)]
		public int ExcelParseKey;

		[Column(1)]
		public int Group;

		[Column(2)]
		public eQuestReward RewardType;

		[Column(3)]
		public int Key;

		[Column(4)]
		public int Value;

		[Column(5)]
		public int Rate;
	}
}
