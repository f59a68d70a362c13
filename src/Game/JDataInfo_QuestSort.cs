/*
 * Pairs a quest with a level so that entries compare by iLevel alone. Equal levels make both > and
 * < false.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_QuestSort
	{
		public int iLevel;

		public JDataInfo_QuestBak Quest;
		
		
		public static bool operator >(JDataInfo_QuestSort quest1, JDataInfo_QuestSort quest2)
		{
			// Null operands throw because iLevel is read directly.
			return quest1.iLevel > quest2.iLevel;
		}

		public static bool operator <(JDataInfo_QuestSort quest1, JDataInfo_QuestSort quest2)
		{
			return quest1.iLevel < quest2.iLevel;
		}
	}
}
