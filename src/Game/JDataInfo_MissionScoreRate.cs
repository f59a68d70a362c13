/*
 * Serializable holder for a fixed ten-element integer array that starts zeroed.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_MissionScoreRate
	{
		public int[] ArrayScoreRate = new int[10];
	}
}
