/*
 * Row binding a key, a damage-rate array and an abnormal-use flag array to columns 0 to 2.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[TableAttribute(new int[] { 0 })]
	[Serializable]
	public class JDataInfo_SkillIndexExcel : JDataInfo
	{
		[ColumnAttribute(0)]
		public int Key;

		[ColumnAttribute(1)]
		public int[] DamageRate;

		[ColumnAttribute(2)]
		public bool[] UseAbnormal;
	}
}
