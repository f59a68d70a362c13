/*
 * Data for a new avatar: owning user, avatar key, name, style and hair colour.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_NewAvatar : JNetData
	{
		public long		UserID      = 0;
		public int		AvatarKey   = 0;
		public string	Name;
		public int		Style;
		public int		HairColor;
	}
}
