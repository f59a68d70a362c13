/*
 * Table row that lists monster keys as text, plus a maximum spawn count and interval.
 * OnDeserialized parses the text into MonsterKeys, and GetMonsterDataInfo maps an index in that
 * array to an avatar definition through JGameDataInfoManager.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JDataInfo_FieldZone_MonsterGroup : JDataInfo_CategoryBase
	{
		[Column(6)]
		public string TextMonsterKeys;

		[Column(7)]
		public int MaxSpawnCount;

		[Column(8)]
		public int SpawnInterval;

		public int[] MonsterKeys;

		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.MonsterGroup;
			}
		}

		public override void OnDeserialized()
		{
			MonsterKeys = JDataInfo.ParseIntArray(TextMonsterKeys);
		}

		public JDataInfo_Avatar GetMonsterDataInfo(int typeIndex)
		{
			// Returns null when parsing has not run or the index is past the end; for example,
			// index 3 with three keys.
			if (MonsterKeys == null || MonsterKeys.Length <= typeIndex)
			{
				return null;
			}
			return JGameDataInfoManager.FindAvatar(MonsterKeys[typeIndex]);
		}
	}
}
