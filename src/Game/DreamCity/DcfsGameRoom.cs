/*
 * Holds one game room on the field server. It keeps the room's network record and its list of
 * connected users in step, and sends notifications to every member. Users join and leave through
 * EnterUser and LeaveUser. The room removes itself from the room manager when its last user
 * leaves. StartDreamCity creates the city object under the room and sets up its server data.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine.Events;
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
	public class DcfsGameRoom : DcBaseObject
	{
		protected DcNetData_GameRoom                _netGameRoom;
		protected DcDreamCity                       _dreamCity;
		protected List<DcfsUser>                    _users = new List<DcfsUser>();



		public DcNetData_GameRoom					NetGameRoom => _netGameRoom;
		public long                                 GameRoomID => _netGameRoom.GameRoomID;
		public string								RoomName => _netGameRoom.RoomName;
		public string                               MapName => _netGameRoom.MapName;
		public eNetRoomState                        RoomState => _netGameRoom.RoomState;
		public eNetRoomType                         NetRoomType => _netGameRoom.NetRoomType;

		public List<DcfsUser>						Users => _users;
		public int                                  UserCount => _users.Count;

		public DcDreamCity							DreamCity => _dreamCity;

		//////////////////////////////////////////////////////////////////////////
		public void Initialize(DcNetData_GameRoom netdata)
		{
			_netGameRoom = netdata;
			InitServerData(this);
		}
		public void BroadcastNetMessage(JNetMessage netMessage)
		{
			foreach(var user in _users)
			{
				user.NetSendMessage(netMessage);
			}
		}

		public bool EnterUser(DcfsUser user, bool sendMsg)
		{
			// OnEnterGameRoom must run first, because it creates the NetGameRoomUser that the
			// broadcast and AddUser use.
			user.OnEnterGameRoom(this);

            if (sendMsg)
            {
                // The broadcast goes out before the user is added to _users, so only the existing
                // members are told about the newcomer.
                BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_RoomEnter", user.NetGameRoomUser));
            }
            _netGameRoom.AddUser(user.NetGameRoomUser);

            _users.Add(user);
            return true;
        }
		public bool LeaveUser(long userID, bool sendMsg)
		{
			// An unknown user ID returns false and changes nothing.
			var user = FindUser(userID);
			if (user == null)
			{
				return false;
			}
			user.OnExitGameRoom();
			_users.Remove(user);
			_netGameRoom.RemoveUser(userID);

			if(this.UserCount <= 0)
			{
				// When the last user leaves, the room removes itself from the room manager.
				DcfsServerInstance.GameRoomManager.RemoveGameRoom(this);
			}
			if (sendMsg)
			{
				// The user was already removed above, so the leaving user does not get this
				// notice.
				BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_RoomLeave", userID));
			}
			return true;
		}
		public DcfsUser FindUser(long userID)
		{
			return this._users.FirstOrDefault(l => l.UserID == userID);
		}

		public DcDreamCity StartDreamCity(string mapType)
		{
			_netGameRoom.RoomState = eNetRoomState.InGame;
			// The city is instantiated as a child of this room's transform. The room state is set
			// to InGame before the city exists.
			var go = UnityEngine.GameObject.Instantiate(ServerRoot.Manager.DreamCityPrefab, this.transform);

            go.SetActive(true);
			_dreamCity = go.GetComponent<DcDreamCity>();
			
			// Every start makes a new city ID tied to this room's ID.
			_dreamCity.NetDreamCity = new DcNetData_DreamCity() { DreamCityID = JUniqueID.NewID(), GameRoomID = GameRoomID, DreamCityName = "" };
			_dreamCity.InitServerData(this);

			_dreamCity.Background.InitServerData(this);
			_dreamCity.FieldUnitManager.InitServerData(this);

			return _dreamCity;
		}
		public void ForceEndDreamCity()
		{
		}
	}
}
