/*
 * Holds one game room: its network data, which carries the room's Guid, and the JUser objects in
 * it. On the server, AddUser and RemoveUser keep the live user list and the NetRoom user list in
 * step and, when asked, broadcast the change through RpcMultiSC_ calls, which NetSendMessage
 * delivers to each user in the room. On a client, the room arrives by deserialization, takes the
 * server's Guid and becomes the client's current room. The RpcMultiSC_ handlers then mirror user
 * changes into that room's NetRoom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator
{
	public class JGameRoom : JEntity
	{
		[JSerializeField]
		private JNetData_GameRoom _net_room = new JNetData_GameRoom() { Guid = JUtil.CreateUniqueId() };

		public JNetData_GameRoom NetRoom { get { return _net_room; } }

		public long RoomGuid { get => _net_room.Guid; }

		public override long Guid { get => _net_room.Guid; }

		public List<JUser> RoomUsers { get => _room_users; }

		public List<JUser> _room_users = new List<JUser>();

		public override void Awake()
		{
			base.Awake();
		}

		public void OnDeserialized(System.IO.BinaryReader reader)
		{
			// Awake registered the room under a Guid of its own; the data brought the server's.
			ResetGuid(RoomGuid, true);
			JGameRoomManager.Instance.AddRoom(this);
			JAppInstance.ClientInstance.MyGameRoom = this;
		}

		#region Logic Helper

		internal void AddUser(JUser user, bool net_message)
		{
			// user -> netdata 생성
			user.NetRoomUser.UserGuid = user.Guid;
			user.NetRoomUser.UserName = user.Nickname;
			user.NetRoomUser.RoomGuid = RoomGuid;

			// server
			NetRoom.AddUser(user.NetRoomUser);
			if (net_message)
			{
				this.RpcRequest(JRpcTargetMask.Make(eNetPeerType.All), "RpcMultiSC_AddRoomUser", user.NetRoomUser);
			}
			// The new user gets the room, itself included, by the spawn that follows.
			RoomUsers.Add(user);
		}

		internal bool RemoveUser(JUser user, bool net_message)
		{
			// Membership is checked before anything is removed, because both the returned result
			// and the broadcast depend on whether the user was in the room.
			bool remove_result = _room_users.Contains(user);

			user.NetRoomUser.RoomGuid = 0L;

			// server
			NetRoom.RemoveUser(user.NetRoomUser);
			_room_users.Remove(user);
			if (remove_result && net_message)
			{
				this.RpcRequest(JRpcTargetMask.Make(eNetPeerType.All), "RpcMultiSC_RemoveRoomUser", user.Guid);
			}

			return remove_result;
		}

		internal bool RemoveUser(long user_guid, bool net_message)
		{
			var user = _room_users.FirstOrDefault(u => u.Guid == user_guid);
			if (null == user)
			{
				return false;
			}

			return RemoveUser(user, net_message);
		}

		/// <summary>
		/// On the server the room's messages (its RpcMultiSC_ calls) go to the users in the room.
		/// </summary>
		public override JNetSendResult NetSendMessage(JObject sender, eNetPeerType targetPeer, eNetMulticastType multicastType, Zensator.Network.JNetMessage message)
		{
			if (!JEngineBase.IsNetServer) return base.NetSendMessage(sender, targetPeer, multicastType, message);

			// Each user in the room is sent the message, and the result reports Sent whatever the
			// number of users, including none.
			_room_users.ForEach(u => u.NetSendMessage(message));
			return new JNetSendResult(sender, null, eNetSendResult.Sent);
		}
		#endregion

		#region Rpc
		public void RpcCS_RoomInfo()
		{
			RpcResponse(NetRoom);
		}

		public void RpcCS_RoomStart()
		{
			NetRoom.RoomState = eNetRoomState.InGame;
			this.RpcRequest(JRpcTargetMask.Make(eNetPeerType.All), "RpcMultiSC_RoomStart");
		}

		public void RpcCS_RoomLeave()
		{
			var user = RpcHelper.SenderUser;
			JDebug.Assert(user != null, "");

			bool result = RemoveUser(user, true);

			RpcResponse(result);
		}

		public void RpcMultiSC_RoomStart()
		{
			JEventHandler.ExecuteEvent("OnStartScene");
			JSingleton<JWindowManager>.Instance.CloseWindow<JWindow_GameRoom>(true);
		}

		public void RpcMultiSC_AddRoomUser(JNetData_GameRoomUser netuser)
		{
			// The change is applied to the client's current room rather than to this object, so it
			// lands in the room set by OnDeserialized.
			JAppInstance.ClientInstance.MyGameRoom.NetRoom.AddUser(netuser); 
		}
		
		public void RpcMultiSC_RemoveRoomUser(long user_guid)
		{
			JAppInstance.ClientInstance.MyGameRoom.NetRoom.RemoveUser(user_guid);
		}

		#endregion
	}
}
