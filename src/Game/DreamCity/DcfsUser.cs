/*
 * Holds one connected user on the field server. Initialize links the user record and its network
 * peer both ways, through the peer's Tag. OnEnterGameRoom and OnExitGameRoom set and clear the
 * room link and the per-room user record. DreamCity and InitSimUser go through the current room,
 * so they work only while the user is in a room whose city has been started.
 */
using UnityEngine.Networking;
using Zensator.Network;

#region System Namespace
using System.IO.Compression;
#endregion

namespace Zensator.Game.DreamCity
{
	public class DcfsUser : DcBaseObject
	{
		protected DcNetData_User					_netUser;
		protected DcNetData_GameRoomUser			_netGameRoomUser;
		protected DcNetData_SimUser					_netSimUser;
		protected JNetPeer							_netPeer;
		protected DcSimUser							_simUser;
		protected DcfsGameRoom						_gameRoom;
		

		public DcNetData_User                       NetUser => _netUser;
		public DcNetData_GameRoomUser               NetGameRoomUser { set { _netGameRoomUser = value; } get => _netGameRoomUser; }
		public DcNetData_SimUser                    NetSimUser => _netSimUser;
		public JNetPeer								NetPeer => _netPeer;
		public DcSimUser                            SimUser => _simUser;
		public long                                 UserID => _netUser.UserID;
		public string								Name => _netUser.Name;
		public string								Nickname => _netUser.Nickname;

		public DcfsGameRoom							GameRoom => _gameRoom;
		public DcDreamCity							DreamCity => _gameRoom.DreamCity;

		//////////////////////////////////////////////////////////////////////////
		public void Initialize(DcNetData_User netdata, JNetPeer netPeer)
		{
			_netUser = netdata;
			_netPeer = netPeer;
			// Storing this user in the peer's Tag lets code holding only the peer reach the user.
			netPeer.Tag = this;
			InitServerData(this);
		}
		public void InitSimUser(eSimUserType simUserType)
        {
			_simUser = DreamCity.MakeSimUser(simUserType, false);
			_simUser.InitServerData(this);
		}
		public void NetSendMessage(JNetMessage netMessage)
		{
			NetPeer.SendMessage(netMessage);
		}

		public void OnEnterGameRoom(DcfsGameRoom gameRoom)
		{
			_gameRoom = gameRoom;
			InitServerData(gameRoom);

			// The per-room record is built from the user ID, the room ID and the nickname. The
			// room uses it when it broadcasts and adds the user.
			_netGameRoomUser = new DcNetData_GameRoomUser() { UserGuid = _netUser.UserID, GameRoomGuid = _gameRoom.GameRoomID, UserName = _netUser.Nickname };
		}

		public void OnExitGameRoom()
		{
			_gameRoom = null;
			this._netGameRoomUser = null;
			// The room link is cleared through the base class by passing a null room.
			base.InitServerData((DcfsGameRoom)null);
		}
	}
}
