/*
 * Serializable effect file name plus a string array of SOUND_NUM (3) sound file slots, each null
 * until assigned.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_TerrainHitEffect
	{
		public static readonly int SOUND_NUM = 3;

		public string EffectFile;

		public void Clear()
		{
		}

		public string[] ArrayStrSoundFile = new string[JDataInfo_TerrainHitEffect.SOUND_NUM];
	}
}
