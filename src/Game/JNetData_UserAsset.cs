/*
 * A user's currency balances; Obtainable_Ticket starts at 200.
 */
namespace Zensator.Game
{
	public class JNetData_UserAsset : JNetData
	{
        public long UserID;
        // 골드
		public int  Gold = 0;

        //보석
        public int Gem = 0;

        // 피로도
        public int  Ticket = 0;

        public int Obtainable_Ticket = 200;
    }
}
