/*
 * Result of one PvP game for a user: start and end times, hero id, summon, kill and death counts,
 * score, and a four-entry GameResult array.
 */
using System;

namespace Zensator.Game
{
	public class JNetData_pvpRecord : JNetData_CustomGameData
	{
        					public DateTime StartDateTime;  // 게임 시작 시간
		public DateTime								EndDateTime;    // 게임 종료 시간
		public long								    UserGUID;
		public long									HeroGUID = 0;   // 플레이한 영웅의 guid
		public string								UserNickName;
		public int									SummonUnit;
		public int									KillUnit;
		public int									DeathUnit;
		public int									GameScore;
		public int[]								GameResult = new int[4];
	}
}
