/*
 * Three serializable integer rates, each defaulting to 100.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_MissionRankInfo
	{
		public int RankRate = 100;

		public int ExpRewardRate = 100;

		public int GoldRewardRate = 100;

	}
}
