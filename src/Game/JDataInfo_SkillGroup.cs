/*
 * Holds a skill group row; once the row is deserialized, ParseIntArray turns its TextSkillKeys
 * text into the SkillKeys array.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[TableAttribute(new int[] { 0 })]
	[Serializable]
	public class JDataInfo_SkillGroup : JDataInfo
	{
		[ColumnAttribute(0)]
		public int Key;

		[ColumnAttribute(1)]
		public string TextSkillKeys;

		[ColumnAttribute(2)]
		public string Description;

		[NonSerialized]
		public int[] SkillKeys;

		public override void OnDeserialized()
		{
			SkillKeys = ParseIntArray(TextSkillKeys);
		}
	}
}
