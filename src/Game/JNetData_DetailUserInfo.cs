/*
 * Extends the simple user info with profile text, icon, level, experience and a selected hero id,
 * all as auto-properties.
 */
namespace Zensator.Game
{
	public class JNetData_DetailUserInfo : JNetData_SimpleUserInfo
	{
		public string Introduce                 { get; set; }
		public string Icon                      { get; set; }
		public int    Level                     { get; set; }
		public int    Exp                       { get; set; }
		public long   SelectHeroID              { get; set; }
	}
}
