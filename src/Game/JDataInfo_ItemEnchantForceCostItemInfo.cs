/*
 * Serializable data row that pairs a PcLevel with an ItemKey and has no logic.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_ItemEnchantForceCostItemInfo
	{
		public int PcLevel;

		public int ItemKey;
	}
}
