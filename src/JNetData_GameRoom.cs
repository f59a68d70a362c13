/*
 * Network data for game rooms, in three types. The base holds the summary fields shown in a room
 * list, the full room adds server info and the user list, and the third is a per-user record.
 * Adding a user stamps the record with the room's Guid and removing it resets that to zero, so
 * each record tells which room it is in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zensator
{
	// list 표기용
	public class JNetData_GameRoomBase : JNetData
	{
		public string RoomName;
		public string MapName;
		public eNetRoomState RoomState;
		public eNetRoomType NetRoomType;
		public int UserCount;
	}

	public class JNetData_GameRoom : JNetData_GameRoomBase
	{
		public JNetData_ServerInfo ServerInfo;

		public List<JNetData_GameRoomUser> Users { get; set; } = new List<JNetData_GameRoomUser>();

		#region Logic Helper

		internal void AddUser(JNetData_GameRoomUser netuser)
		{
			netuser.RoomGuid = Guid;
			Users.Add(netuser);
		}

		internal void RemoveUser(JNetData_GameRoomUser netuser)
		{
			netuser.RoomGuid = 0L;
			Users.Remove(netuser);
		}

		internal void RemoveUser(long user_guid)
		{
			var user = Users.FirstOrDefault(u => u.UserGuid == user_guid);
			if (null != user)
			{
				user.RoomGuid = 0;
				Users.Remove(user);
			}
		}
		#endregion
	}

	public class JNetData_GameRoomUser : JNetData
	{
		//USER
		public long UserGuid { get; set; } = JUtil.CreateUniqueId();

		public string UserName { get; set; } = "User";

		public long RoomGuid { get; set; }
	}
}
