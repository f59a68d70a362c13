/*
 * Character class row holding creation rules, level limits, starting money and skill points, base
 * stats and per-level increases. OnDeserialized gives each instance empty default item, skill and
 * class-link collections. It also creates a JDataInfo_AvatarCreateInfo keyed by this class and
 * appends it to the shared JGameDataInfoManager.AvatarCreateInfos list, so every deserialized
 * class adds one entry there.
 */
using FlexFramework.Excel;
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JDataInfo_AvatarClass : JDataInfo_CategoryBase
    {
        [Serializable]
        [Table(0)]
        public class NBaseItemInfo : JDataInfo
        {
            [Column(0)]
			public int Key;

            [Column(1)]
			public int[] ItemKeys;

            [Column(2)]
			public int[] ItemNums;

            [Column(3)]
			public int[] ItemPeriods;

			/// <summary>
			/// True only when the three arrays have equal length. For example, lengths 3, 3 and 2
			/// give false; all three arrays must be non-null.
			/// </summary>
			public bool CheckValid()
			{
				if (ItemKeys.Length == ItemNums.Length)
				{
					return ItemKeys.Length == ItemPeriods.Length;
				}
				return false;
			}
		}

		[Serializable]
		public class NDefaultItem
		{
			public int ItemKey;

			public int ItemNum;

			public int Period;
		}

		[Column(6)]
		public bool IsCreatable;

		[Column(7)]
		public int DefaultMoney;

		[Column(8)]
		public int VillageMapKey;

		[Column(9)]
		public int PreClassKey;

		/// <summary>
		/// CreateLevel, MaxLevel and GuildSkillSlotNum start at 1 until the columns overwrite them.
		/// </summary>
		[Column(10)]
		public int CreateLevel = 1;

		[Column(11)]
		public int MaxLevel = 1;

		[Column(12)]
		public int GuildSkillSlotNum = 1;

		[Column(24)]
		public string Description;

		[Column(13)]
		public int BaseItemGroupKey;

		[Column(14)]
		public int BaseSkillGroupKey;

		[Column(15)]
		public int DefaultSkillPoint;

		[NonSerialized]
		public List<NDefaultItem> DefaultItems;

		[NonSerialized]
		public List<int> DefaultSkillKeys;

		[NonSerialized]
		public JDataInfo_AvatarCreateInfo AvatarCreateInfo;

		[Column(16)]
		public int Str;

		[Column(17)]
		public int Int;

		[Column(18)]
		public int Con;

		[Column(19)]
		public int Wis;

		[Column(20)]
		public int StrIncrease;

		[Column(21)]
		public int IntIncrease;

		[Column(22)]
		public int ConIncrease;

		[Column(23)]
		public int WisIncrease;

		[NonSerialized]
		public List<int> NextClassKeyList;

		[NonSerialized]
		public Dictionary<int, int> ChildClassKeyList;

        public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.AvatarClass;
			}
		}

		public override void OnDeserialized()
		{
			DefaultItems = new List<NDefaultItem>();
			DefaultSkillKeys = new List<int>();
			NextClassKeyList = new List<int>();
			ChildClassKeyList = new Dictionary<int, int>();
			AvatarCreateInfo = new JDataInfo_AvatarCreateInfo
			{
				AvatarClassKey = Key
			};
			// Each call appends a new entry; the entry's AvatarClassKey comes from Key.
			JGameDataInfoManager.AvatarCreateInfos.Add(AvatarCreateInfo);
		}
    }
}
