/*
 * Serializable record that pairs a sound file name with a free-text description.
 */
using FlexFramework.Excel;
using System;

namespace Zensator.Game
{
	[Serializable]
	public class BaseSound
	{
		public string SoundFileName;

		public string Desc;
	}
}
