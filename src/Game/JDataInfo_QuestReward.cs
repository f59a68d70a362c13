/*
 * One quest reward row. Six integer or enum fields are read from columns 0 through 5, and
 * RewardType is parsed as an eQuestReward value.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[TableAttribute(new int[] { 0 })]
	[Serializable]
	public class JDataInfo_QuestReward : JDataInfo
	{
		[Column((byte)0)]
		public int ExcelParseKey;
		[Column((byte)1)]
		public int Group;
		[Column((byte)2)]
		public eQuestReward RewardType;
		[Column((byte)3)]
		public int Key;
		[Column((byte)4)]
		public int Value;
		[Column((byte)5)]
		public int Rate;
	}
}
