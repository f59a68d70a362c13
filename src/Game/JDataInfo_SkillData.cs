/*
 * Serializable row holding a key, a name and arrays of custom names and values; IsValidData
 * returns false in every case.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[TableAttribute(new int[] { 0 })]
	[Serializable]
	public class JDataInfo_SkillData : JDataInfo
	{
		[ColumnAttribute(0)]
		public int Key;

		[ColumnAttribute(1)]
		public string Name;

		[ColumnAttribute(2)]
		public string[] CustomNames;

		[ColumnAttribute(3)]
		public int[] CustomValues;

		public bool IsValidData()
		{
			return false;
		}
	}
}
