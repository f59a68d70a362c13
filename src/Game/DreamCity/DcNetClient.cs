/*
 * Gives client code one static entry point for DreamCity networking: account calls go as web
 * requests to the content server, while room, sim-user, tile and game-start calls go to the field
 * server. Each game call first checks UsingVirtualFieldServer and, if it is set, changes the local
 * DcClientInstance state directly instead of sending anything. Login must run first. It stores the
 * user in DcClientInstance.NetMyUser and then calls ConnectFieldServerAsync, which fetches the
 * field server address, connects, registers the notification handlers and sends that stored user
 * in the field login message. Most results are strings, where "ok" means success.
 */
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
    public static class DcNetClient
    {
		static public DcRoot                        ClientRoot => DcRoot.Instance;
		static public bool                          UsingContentServer => ClientRoot.UsingContentServer;
		static public bool                          UsingVirtualFieldServer => ClientRoot.NetSetting.UsingVirtualFieldServer;

		static public JNetSendResult                NetSendMessage(JNetMessage message) => ClientRoot.NetSendMessage(message);
		static public JNetSendResult                NetSendMessage(eNetPeerType targetPeer, JNetMessage message) => ClientRoot.NetSendMessage(targetPeer, message);
		static public void                          RegisterMessageHandler(int id, System.Action<JNetPeer, System.IO.BinaryReader> handler, bool overwrite = true) => ClientRoot.RegisterMessageHandler(id, handler, overwrite);
		static public void                          RegisterSimpleMessageHandler(string id, System.Action<JNetPeer, System.IO.BinaryReader> handler, bool overwrite = true) => ClientRoot.RegisterSimpleMessageHandler(id, handler, overwrite);

		//////////////////////////////////////////////////////////////////////////
		static public async System.Threading.Tasks.Task<string> SignUpAsync(JNetData_UserBase netUser)
        {
			// Without a content server, sign-up is refused with "NotSupported". With one, a
			// non-empty web result is the error text and is returned as is.
			if (ClientRoot.UsingContentServer)
			{
				var (res, netdata_returned) = await JBestWebRequest.SendWebMessage<JNetData_User>(eWebRequestMethod.Post, "Authentication/SignUp", netUser);

				if (res != "") return res;
			}
			else
			{
				return "NotSupported";
			}
			return "";
		}

		//////////////////////////////////////////////////////////////////////////
		static public async System.Threading.Tasks.Task<string> LoginAsync(string loginId, string password)
		{
			var result = "";
			var net_setting = ClientRoot.ContentServerSetting;

			//----------------------------------------------
			if (ClientRoot.UsingContentServer)
			{
				// Any non-empty status is the error text and ends the login before any user state
				// is stored.
				var (res, netdata_returned) = await JBestWebRequest.PostWebMessage<DcNetData_User>("Authentication/Login", new { LoginID = loginId, Password = password });
				if (res != "") return res;
				var netMyUser = netdata_returned;
				// NetMyUser must be set before ConnectFieldServerAsync, because the field login
				// message sends this object. The login ID and password are copied onto it after it
				// is stored.
				DcClientInstance.NetMyUser = netMyUser;
				netMyUser.LoginID = loginId;
				netMyUser.Password = password;

				// A field server that cannot be reached or refuses the login fails the login (the
				// virtual field server has no connection to make).
				if (!await ConnectFieldServerAsync() && !UsingVirtualFieldServer) return "FieldServerLoginFailed";
			}
			else
			{
				return "NotSupported";
			}
			return result;
		}
		static public async System.Threading.Tasks.Task<bool> SignUpCheckIDAsync(string signupId)
		{
			if (UsingContentServer)
			{
				// Any non-empty web result counts as "not available". Without a content server,
				// every ID is accepted.
				var res = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SignUpCheckID", new string[] { "signupId", signupId });
				if (res != "") return false;
			}
			return true;
		}
		static public async System.Threading.Tasks.Task<bool> SignUpCheckEmailAsync(string email)
		{
			if (UsingContentServer)
			{
				var res = await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SignUpCheckEmail", new string[] { "email", email });
				if (res != "") return false;
			}
			return true;
		}

		/// <summary>
		/// With a content server, the web result is returned as is. The parameters are the user ID
		/// and the second password, and the virtual content server reads the password at index 1.
		/// Without a content server, an empty password gives "NotExists" and anything else,
		/// including the default "0", gives "".
		/// </summary>
		static public async System.Threading.Tasks.Task<string> SecondPasswordAsync(string second_password = "0")
        {
			if (UsingContentServer)
			{
				var user_id = JAppInstance.ClientInstance.NetUser.UserID;
				return await JBestWebRequest.SendWebMessage(eWebRequestMethod.Get, "Authentication/SecondPassword", new string[] { user_id.ToString(), second_password });
			}
            else
            {
                if (second_password == "") return "NotExists";
            }
            return "";
        }

		//////////////////////////////////////////////////////////////////////////
		static async System.Threading.Tasks.Task<bool> getFieldServerInfo()
		{
            // Asks the content server for the field server entry. On error it shows a message box
            // and returns false. On success it keeps the whole entry in
            // DcClientInstance.NetFieldServer and copies its IP and port into NetSetting, where
            // ConnectFieldServerAsync reads them.
            var (res, netdata_returned) = await JBestWebRequest.GetWebMessage<JNetData_ServerInfo>("FieldServer/Get");
            if (res != "")
            {
                JWindow_MessageBox.Open(eMessageBoxType.OK, "ERROR-" + res);
                return false;
            }
            DcClientInstance.NetFieldServer = netdata_returned;

			var net_setting = ClientRoot.NetSetting;
			net_setting.FieldServerIP = netdata_returned.ServerIp;
			net_setting.FieldServerPort = netdata_returned.ServerPort;
			return true;
		}
		//----------------------------------------------
		static public async System.Threading.Tasks.Task<bool> ConnectFieldServerAsync()
		{
			// A virtual field server has nothing to connect to, so this reports false. LoginAsync
			// makes an exception for that case.
			if (UsingVirtualFieldServer)
			{
				return false;
			}

			//----------------------------------------------
			var net_setting = ClientRoot.NetSetting;
			// An existing connection is reused, and the address lookup and login message are
			// skipped.
			if (ClientRoot.IsConnectedServer)
			{
				return true;
			}
			await getFieldServerInfo();

			//----------------------------------------------
			if (await ClientRoot.ConnectAsync(eNetPeerType.Server, net_setting.FieldServerIP, net_setting.FieldServerPort) == false)
			{
				JLogger.Write("[Login] Connection Fail.");
				return false;
			}
			// Handlers are registered after the connection exists and before the login message is
			// sent, so notifications that follow the login have a handler.
			DcNetClientMessageDispatcher.RegisterAll(ClientRoot.DefaultTcpConnector);


			//----------------------------------------------
			var res = await NetSendMessage(JNetMessage.MakeSimple("C2FS_LoginField", DcClientInstance.NetMyUser))
						.WaitReturn<string>("FS2C_LoginField");
			// Any reply other than "ok" fails the field login. The reply text is logged.
			if (res != "ok")
			{
				JLogger.Write("[Login] Fail-" + res);
				return false;
			}
			JLogger.WriteFormat("[LoginField] Succeed:{0},ID:{1}", DcClientInstance.NetMyUser.UserID, DcClientInstance.NetMyUser.LoginID);
			return true;
		}
		static public void DisconnectFieldServer()
        {
			if (UsingVirtualFieldServer)
				return;
			ClientRoot.DisconnectServer(eNetPeerType.Server);
		}
        static public async System.Threading.Tasks.Task<bool> SetSimUser(eSimUserType simUserType)
        {
            // In both modes the local sim user is built the same way. When connected, it is built
            // only after the server answers "ok", so a refusal leaves the current sim user
            // unchanged.
            if (UsingVirtualFieldServer)
            {
                DcClientInstance.DreamCity.SimUser = DcClientInstance.DreamCity.MakeSimUser(simUserType, false);
                return true;
            }

            var result = await NetSendMessage(JNetMessage.MakeSimple("C2FS_ChoiceSimUserType", (int)simUserType))
                        .WaitReturn<string>("FS2C_ChoiceSimUserType");
            if (result == "ok")
            {
                DcClientInstance.DreamCity.SimUser = DcClientInstance.DreamCity.MakeSimUser(simUserType, false);
                return true;
            }
            return false;
        }
        static public bool MakePlanTileGroup(DcNetData_PlanTileGroup netPlanTileGroup)
        {
			if (UsingVirtualFieldServer)
			{
				return false;
			}
			// The send result is not checked, so true means only that a message was sent. In
			// virtual mode it returns false and builds nothing.
			var result = NetSendMessage(JNetMessage.MakeSimple("C2FS_MakePlanTileGroup", netPlanTileGroup));
			return true;
		}
		static public void MakeSimCharacter(long planTileGroupId, string simChterType, UnityEngine.Vector3 position, float rotY)
		{
			// Locally the character is built with Authority role and constructed on the plan tile
			// group found by ID. When connected, nothing is built here; the
			// FS2Noti_MakeSimCharacter handler builds characters when that notification arrives.
			if (UsingVirtualFieldServer)
			{
                var planeTileGroup = DcClientInstance.Background.FindPlanTileGroup(planTileGroupId);
                var simCharacter = DcClientInstance.FieldUnitManager.AddSimCharacter(simChterType, position, rotY, eNetRole.Authority);
                simCharacter.Construct(planeTileGroup);
                return;
			}
            // The argument order here is the order the message is written in.
            NetSendMessage(JNetMessage.MakeSimple("C2FS_MakeSimCharacter", planTileGroupId, simChterType, position, rotY));
		}
        static public void ConstructTile(eTileLayer tileLayer, UnityEngine.Vector2Int tilePos, int tileAssetId)
        {
            if (UsingVirtualFieldServer)
            {
                DcClientInstance.MySimUser.ConstructTile(tileLayer, tilePos, tileAssetId);
                return;
            }
			// The layer, position and asset ID are sent in the same order the
			// FS2Noti_ConstructTile handler reads them back.
			NetSendMessage(JNetMessage.MakeSimple("C2FS_ConstructTile", tileLayer, tilePos, tileAssetId));
		}

        static public bool ConstructAllTiles()
        {
            // The return value tells the caller whether a message was sent (true) or the tiles
            // were built locally (false).
            if (UsingVirtualFieldServer)
            {
                DcClientInstance.Background.ConstructAllPlanTiles();
                return false;
            }
			NetSendMessage(JNetMessage.MakeSimple("C2FS_ConstructAllTiles"));
			return true;
        }


		//////////////////////////////////////////////////////////////////////////
		static public async System.Threading.Tasks.Task<string> NewRoomAsync(string roomName, string mapName)
		{
			//----------------------------------------------
			if (UsingVirtualFieldServer)
			{
				// The virtual room gets a locally made unique ID and is added to the cached room
				// list right away.
				var newRoom = new DcNetData_GameRoom() { GameRoomID = JUtil.CreateUniqueId(), RoomName = roomName, MapName = mapName };
				DcClientInstance.NetRooms.Add(newRoom);
				return "ok";
			}

			//----------------------------------------------
			(string res, DcNetData_GameRoom netRoom) = await NetSendMessage(JNetMessage.MakeSimple("C2FS_NewRoom", roomName, mapName))
						.WaitReturn<string, DcNetData_GameRoom>("FS2C_NewRoom");

			// The returned room is cached only on "ok". Any other status is passed back to the
			// caller and the cache stays unchanged.
			if (res == "ok")
			{
				DcClientInstance.NetRooms.Add(netRoom);
			}
			return res;
		}
		static public async System.Threading.Tasks.Task<string> RemoveRoomAsync(long gameRoomID)
		{
			//----------------------------------------------
			if (UsingVirtualFieldServer)
			{
				// In virtual mode nothing is removed and null is returned, not a status string.
				return null;
			}

			//----------------------------------------------
			var res = await NetSendMessage(JNetMessage.MakeSimple("C2FS_RemoveRoom", gameRoomID))
						.WaitReturn<string>("FS2C_RemoveRoom");
			if (res == "ok")
			{
				// Every cached room with that ID is dropped, so duplicates are removed too.
				DcClientInstance.NetRooms.RemoveAll(r => r.GameRoomID == gameRoomID);
			}
			return res;
		}
		static public async System.Threading.Tasks.Task<System.Collections.Generic.List<DcNetData_GameRoom>> GetRoomListAsync()
		{
			// In virtual mode the cached list is returned unchanged. When connected, the server's
			// list replaces the cache.
			if (UsingVirtualFieldServer)
			{
			}
			else
			{
				DcClientInstance.NetRooms = await NetSendMessage(JNetMessage.MakeSimple("C2FS_RoomList"))
													.WaitReturn<System.Collections.Generic.List<DcNetData_GameRoom>>("FS2C_RoomList");
			}

			var rooms = DcClientInstance.NetRooms;
			// If no room is chosen yet, the first listed room becomes the current one. For
			// example, with 3 rooms and NetMyGameRoom null, rooms[0] is chosen. With an empty list
			// it stays null.
			if (DcClientInstance.NetMyGameRoom == null && rooms.Count > 0)
			{
				DcClientInstance.NetMyGameRoom = rooms[0];
			}
			return rooms;
		}
		static public async System.Threading.Tasks.Task<DcNetData_GameRoom> GetGameRoomDetailAsync(long roomGuid)
		{
			if (UsingVirtualFieldServer)
			{
				// The virtual path ignores roomGuid and returns whichever room is current.
				return DcClientInstance.NetMyGameRoom;
			}
			// The status part of the reply is discarded, and only the room data is returned.
			var (res, netdata_returned) = await NetSendMessage(JNetMessage.MakeSimple("C2FS_GetGameRoomDetail", roomGuid))
						.WaitReturn<string, DcNetData_GameRoom>("FS2C_GetGameRoomDetail");

			return netdata_returned;
		}
		static public async System.Threading.Tasks.Task<string> EnterGameRoomAsync(long roomGuid)
		{
			if (UsingVirtualFieldServer)
			{
				return "ok";
			}
			var res = await NetSendMessage(JNetMessage.MakeSimple("C2FS_EnterGameRoom", roomGuid)).WaitReturn<string>("FS2C_EnterGameRoom");
			return res;
		}
		static public async System.Threading.Tasks.Task<string> LeaveGameRoomAsync(long roomGuid)
		{
			if (UsingVirtualFieldServer)
			{
				// Leaving in virtual mode is a no-op that returns null.
				return null;
			}
			var res = await NetSendMessage(JNetMessage.MakeSimple("C2FS_LeaveRoom", roomGuid))
						.WaitReturn<string>("FS2C_LeaveRoom");
			return res;
		}
		//////////////////////////////////////////////////////////////////////////
		static public async System.Threading.Tasks.Task<bool> StartDreamCityAsync()
		{
			JLogger.WriteFormat("[Network] StartDreamCityAsync");

			//----------------------------------------------
			if (UsingVirtualFieldServer)
            {
				// Virtual mode enters the scene at once. When connected, only the start request is
				// sent, and the scene is entered later by the FS2Noti_StartDreamCity handler.
				await ClientRoot.EnterDreamCityScene();
            }
			else
			{
				// This needs NetMyGameRoom to be set, for example by GetRoomListAsync. The map
				// type is sent empty.
				var gameRoomID = DcClientInstance.NetMyGameRoom.GameRoomID;
				var mapType = "";
				NetSendMessage(JNetMessage.MakeSimple("C2FS_StartDreamCity", gameRoomID, mapType));
            }
			return true;
		}

		static public void ForceEndDreamCity()
		{
            // There is no local equivalent, so in virtual mode nothing happens.
            if (!UsingVirtualFieldServer)
            {
                NetSendMessage(JNetMessage.MakeSimple("C2FS_ForceEndDreamCity"));
            }
        }
	}
}
