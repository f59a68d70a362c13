/*
 * One leaderboard row: rank, user id, nickname, level, MMR and win, loss, kill and death counts.
 */
namespace Zensator.Game
{
	public class JNetData_pvpRanking : JNetData_CustomGameData
	{
        public int      Ranking = 0;         // 랭킹
        public long     UserGUID;
		public string	UserNickName;
		public int		UserLevel = 0;
		public int		MMR = 0;
		public int		WinCount = 0;
		public int		LoseCount = 0;
		public int		KillCount = 0;
		public int		DeathCount = 0;
	}
}
