/*
 * Static shared server-side data: a ready flag, a stage number and one user record.
 */
namespace Zensator.Game.DreamCity
{
	static public class DcfsNetDataCenter
	{
		static public bool ServerReady;

		////////////////////////////////////////////////////////////////////////////////
		static public int Stage;

		static public DcNetData_User User = new DcNetData_User();

		//////////////////////////////////////////////////////////////////////////
		static public void InitVirtualDatas()
		{

		}
	}
}
