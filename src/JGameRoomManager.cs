/*
 * Keeps the server's list of game rooms and answers the lobby's requests: listing rooms ten to a
 * page, and creating, removing and joining rooms. Joining checks that the room exists and has not
 * started. It then adds the user to the room with a broadcast and spawns the room to the joining
 * client before answering "ok".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator
{
	public class JGameRoomManager : JEntity
	{
		public static JGameRoomManager Instance;

		private List<JGameRoom> _game_rooms = new List<JGameRoom>();
		public List<JGameRoom> GameRooms { get => _game_rooms; }

		public override void Awake()
		{
			Guid = -4;
			base.Awake();
			Instance = this;
		}

		public JGameRoom MakeRoom(string name, string map_name)
		{		
			var room = NewEntity<JGameRoom>();
			room.Name = name;
			room.NetRoom.RoomName = name;
			room.NetRoom.MapName = map_name;

			return AddRoom(room);
		}

		public JGameRoom AddRoom(JGameRoom room)
		{
			// A room already listed under the same Guid is returned as it is, so it is never added
			// twice.
			if (null != FindRoom(room.RoomGuid))
			{
				return room;
			}

			// 서버에서만 유효하다. 클라는 Spawn 처리로 해야 한다.
			room.transform.parent = this.transform;

			_game_rooms.Add(room);

			return room;
		}

		public bool RemoveRoom(long room_guid)
		{
			var room = FindRoom(room_guid);
			if (null != room)
			{
				_game_rooms.Remove(room);
			}
			return null != room;
		}

		public JGameRoom FindRoom(long room_guid)
		{
			var room = _game_rooms.FirstOrDefault(l => l.RoomGuid == room_guid);
			return room;
		}

		#region Rpc
		public void RpcCS_RoomList(int room_page)
		{
			var room_limit = 10;
			// Page 2 skips 20 rooms and takes up to the next 10. A page past the end yields an
			// empty list.
			var net_room_list = _game_rooms.Skip(room_page * room_limit).Take(room_limit).Select(r => r.NetRoom).ToList();

			RpcResponse(net_room_list);
		}

		public void RpcCS_AddRoom(string room_name, string map_name)
		{
			var room = MakeRoom(room_name, map_name);
			RpcResponse(room.NetRoom);
		}

		public void RpcCS_RemoveRoom(long room_guid)
		{
			var result = RemoveRoom(room_guid);
			RpcResponse(result);
		}

		public void RpcCS_JoinRoom(long room_guid)
		{
			var room = FindRoom(room_guid);

			var user = RpcHelper.SenderUser;
			JDebug.Assert(user != null, "");

			if(null == room)
			{
				// 서버에 방이 없는 경우
				RpcResponse("noroom");
				return;
			}
			else if(eNetRoomState.InGame == room.NetRoom.RoomState)
			{
				// 이미 시작된 경우
				RpcResponse("alread_start");
				return;
			}

			// user to room
			room.AddUser(user, true);

			// 클라의 모든 users와 rooms과 spawning으로 동기화. // 이 동기화는 게임 시작전에만 동작한다.
			RpcSpawn(user, room.gameObject);

			RpcResponse("ok");
		}
		#endregion
	}
}
