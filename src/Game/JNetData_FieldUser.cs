/*
 * Links a user and avatar to a field at a given date, with their state there.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_FieldUser : JNetData
	{
		public long					FieldUserID	= 0;
		public long					UserID          = 0;
		public long					AvatarID        = 0;
		public long					FieldID         = 0;
		public DateTime				Date;
		public eFieldUserState           FieldUserState  = eFieldUserState.NONE;
	}
}
