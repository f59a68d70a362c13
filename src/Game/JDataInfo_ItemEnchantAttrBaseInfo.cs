/*
 * Serializable data row of four integer fields with no logic.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_ItemEnchantAttrBaseInfo
	{
		public int EpuipLevel;

		public int ItemKey;

		public int AddDamage;

		public int AddDefense;
	}
}
