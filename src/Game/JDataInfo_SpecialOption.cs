/*
 * Serializable option record of three integers and a description that reports itself as
 * eDataInfoType.SpecialOption.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_SpecialOption : JDataInfo_CategoryBase
	{
		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.SpecialOption;
			}
		}

		public int Option1;

		public int Option2;

		public int Option3;

		public string Description;
	}
}
