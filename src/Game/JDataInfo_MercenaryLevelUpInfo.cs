/*
 * Holds a fixed 4 by 4 grid of stat entries, each an integer key/value pair; grid cells start null
 * until assigned.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_MercenaryLevelUpInfo
	{
		public JDataInfo_MercenaryLevelUpInfo.NStatInfo[,] AddStat = new NStatInfo[4, 4];

		[Serializable]
		public class NStatInfo
		{
			public KeyValuePair<int, int> Stat;
		}
	}
}
