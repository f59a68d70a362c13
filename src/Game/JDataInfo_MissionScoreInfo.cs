/*
 * Serializable score settings: four integers plus two fixed eight-element integer arrays that
 * start zeroed.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_MissionScoreInfo
	{
		public int MaxScrMulVal;

		public int MaxScrSubVal;

		public int CndChkVal;

		public int CndPtxVal;

		public int[] CndChk = new int[8];

		public int[] CndPtx = new int[8];
	}
}
