/*
 * Routes client network traffic for the DreamCity server. RegisterAll hooks the connect and
 * disconnect events and installs one handler per message name for login, lobby rooms and in-game
 * actions. Each handler resolves its connection to a DcfsUser through the peer's Tag. From that
 * user it reaches the game room, sim user or dream city. Handlers read their payload in a fixed
 * order, change server state, and then answer the sender with an FS2C reply, the room with an
 * FS2Noti broadcast, or both. Apart from the room-list and room-detail queries, handlers need the
 * user that C2FS_LoginField attaches.
 */
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
    public static class DafsNetMessageDispatcher
    {
        /// <summary>
        /// Resolves the singleton on every access, so handlers see whatever DcfsServerRoot.Instance
        /// holds when a message arrives.
        /// </summary>
        public static DcfsServerRoot ServerRoot { get { return DcfsServerRoot.Instance; } }
        public static DcfsGameRoomManager GameRoomManager { get { return ServerRoot.GameRoomManager; } }

        /// <summary>
        /// DcfsServerRoot.StartServer calls this between pausing and resuming the server's message
        /// dispatcher. Connect and disconnect go through named global events, while each message
        /// name gets its handler from one of the three groups below.
        /// </summary>
        public static void RegisterAll(JNetTcpServer netServer)
        {
            JEventHandler.RegisterEvent<JNetPeer>("OnNetClientConnected", OnNetClientConnected);
            JEventHandler.RegisterEvent<JNetPeer>("OnNetClientDisconnected", OnNetClientDisconnected);

            registerUser(netServer);
            registerLobby(netServer);
            registerDreamCity(netServer);
        }

        public static void OnNetClientConnected(JNetPeer netClient)
        {
            JLogger.Write($"[OnNetClientConnected]");
        }

        /// <summary>
        /// The room is looked up through the user, so it has to be read before Destroy. A user in a
        /// room is removed from it first, and only then is the user object destroyed. A connection
        /// that never logged in has no user and only logs "Unknown".
        /// </summary>
        public static void OnNetClientDisconnected(JNetPeer netClient)
        {
            ToSimUser(netClient);

            var user = ToUser(netClient);
            var room = ToGameRoom(netClient);

            JLogger.Write($"[OnClientDisconnected] {(user != null ? user.Name : "Unknown")}");

            if (room != null && user != null)
            {
                room.LeaveUser(user.UserID, true);
            }
            if (user != null)
            {
                user.Destroy();
            }
        }

        /// <summary>
        /// The `as` cast yields null when Tag is unset or holds another type. The ?. chains in the
        /// helpers below then return null instead of throwing.
        /// </summary>
        public static DcfsUser ToUser(JNetPeer peer)
        {
            var user = peer.Tag as DcfsUser;
            JDebug.Assert(user != null);
            return user;
        }

        public static DcSimUser ToSimUser(JNetPeer peer)
        {
            return ToUser(peer)?.SimUser;
        }

        public static DcfsGameRoom ToGameRoom(JNetPeer peer)
        {
            return ToUser(peer)?.GameRoom;
        }

        public static DcDreamCity ToDreamCity(JNetPeer peer)
        {
            return ToUser(peer)?.DreamCity;
        }

        /// <summary>
        /// In-game handlers. Each applies the change on the server first and then broadcasts the
        /// applied values to the sender's room as an FS2Noti message.
        /// </summary>
        private static void registerDreamCity(JNetTcpServer netServer)
        {
            netServer.RegisterSimpleMessageHandler("C2FS_ChoiceSimUserType", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_ChoiceSimUserType]");
                var user = ToUser(sender);
                var room = ToGameRoom(sender);
                if (null == room) return;
                // The type is read only after the room check, so a request from a user without a
                // room leaves its payload unread.
                var type = JSerialization.Deserialize<eSimUserType>(reader);
                user.InitSimUser(type);

                // The notification carries the user ID with the type so room members can tell
                // whose choice it is; the sender then also gets a direct "ok".
                room.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_ChoiceSimUserType",
                    user.UserID, type));

                user.NetSendMessage(JNetMessage.MakeSimple("FS2C_ChoiceSimUserType", "ok"));
            });

            netServer.RegisterSimpleMessageHandler("C2FS_MakePlanTileGroup", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_MakePlanTile]");
                var room = ToGameRoom(sender);
                var simUser = ToSimUser(sender);
                if (null == simUser) return;

                // The deserialized group is applied on the server and then broadcast unchanged to
                // the room.
                var net_tileGroup = JSerialization.Deserialize<DcNetData_PlanTileGroup>(reader);
                simUser.MakePlanTileGroup(net_tileGroup, true);

                room.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_MakePlanTileGroup", net_tileGroup));
            });

            netServer.RegisterSimpleMessageHandler("C2FS_MakeSimCharacter", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_MakeSimCharacter]");
                var room = ToGameRoom(sender);
                var dreamCity = ToDreamCity(sender);
                var simUser = ToSimUser(sender);
                if (null == simUser) return;

                // The four fields are read one after another from the same reader, so this order
                // is the order the client has to write them in.
                long net_entityId = JSerialization.Deserialize<long>(reader);
                string net_brainName = JSerialization.Deserialize<string>(reader);
                UnityEngine.Vector3 net_spawnPosition = JSerialization.Deserialize<UnityEngine.Vector3>(reader);
                float net_spawnStep = JSerialization.Deserialize<float>(reader);

                // The character is created with the Authority role and bound to the sending user.
                // A null result logs an error, and nothing is broadcast.
                var simChar = simUser.MakeSimCharacter(net_entityId, net_brainName, net_spawnPosition, net_spawnStep, eNetRole.Authority, ToUser(sender));
                if (simChar == null)
                {
                    JLogger.WriteFormat($"[Error]");
                    return;
                }
                // Ownership is recorded as the ID of the user the character was created for.
                simChar.NetworkOwnerGuid = simChar.ServerUser.UserID;

                // The broadcast sends the character's own NetData, not the raw request fields.
                room.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_MakeSimCharacter",
                    net_entityId, simChar.NetData));
            });

            netServer.RegisterSimpleMessageHandler("C2FS_ConstructTile", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_ConstructTile]");
                var room = ToGameRoom(sender);
                var dreamCity = ToDreamCity(sender);
                var simUser = ToSimUser(sender);
                if (null == simUser) return;

                // Layer, plan index and tile group ID are read in this order and echoed in the
                // same order in the broadcast.
                eTileLayer net_layer = JSerialization.Deserialize<eTileLayer>(reader);
                UnityEngine.Vector2Int net_planIndex = JSerialization.Deserialize<UnityEngine.Vector2Int>(reader);
                int net_tileGroupId = JSerialization.Deserialize<int>(reader);

                simUser.ConstructTile(net_layer, net_planIndex, net_tileGroupId);

                room.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_ConstructTile",
                    net_layer, net_planIndex, net_tileGroupId));
            });

            netServer.RegisterSimpleMessageHandler("C2FS_ConstructAllTiles", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_ConstructAllTiles]");
                var room = ToGameRoom(sender);
                var dreamCity = ToDreamCity(sender);
                // This message has no payload and builds every plan tile in the background of the
                // sender's dream city.
                if (null == dreamCity) return;

                dreamCity.Background.ConstructAllPlanTiles();

                room.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_ConstructAllTiles"));
            });

            // Sends neither a reply nor a broadcast; it only forwards a state change to one
            // character.
            netServer.RegisterSimpleMessageHandler("C2Noti_CharacterState", (sender, reader) =>
            {
                var room = ToGameRoom(sender);
                var dreamCity = ToDreamCity(sender);
                if (null == dreamCity) return;

                long net_unitID = JSerialization.Deserialize<long>(reader);
                var net_state = JSerialization.Deserialize<DcSimCharacter.eAvatarState>(reader);
                long net_otherUnitID = JSerialization.Deserialize<long>(reader);
                var net_contactPoint = JSerialization.Deserialize<UnityEngine.Vector3>(reader);

                // An unknown unit ID, or a unit that is not a DcSimCharacter, gives null through
                // the `as` cast, and the message is dropped.
                var character = dreamCity.FieldUnitManager.FindFieldUnit(net_unitID) as DcSimCharacter;
                if (null == character) return;

                character.OnNetEvent_ChangeState(net_state, net_otherUnitID, net_contactPoint);
            });
        }

        /// <summary>
        /// Lobby handlers reply to the sender with a status string ("ok", "NoRoom",
        /// "AlreadStarted"), followed by the room data on success.
        /// </summary>
        private static void registerLobby(JNetTcpServer netServer)
        {
            netServer.RegisterSimpleMessageHandler("C2FS_RoomList", (sender, reader) =>
            {
                // The room list needs no login and is sent straight back on the peer.
                sender.SendMessage(GameRoomManager.MakeNetMessage_RoomList());
            });

            netServer.RegisterSimpleMessageHandler("C2FS_NewRoom", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_NewRoom]");

                var user = ToUser(sender);
                if (null == user) return;

                var room_name = JSerialization.Deserialize<string>(reader);
                var room_mapName = JSerialization.Deserialize<string>(reader);

                // The new room gets a fresh ID from the manager. The creator gets its data in the
                // reply, and the refreshed room list is broadcast through the new room.
                var room = GameRoomManager.MakeGameRoom(room_name, room_mapName);

                sender.SendSimpleMessage("FS2C_NewRoom", "ok", room.NetGameRoom);

                room.BroadcastNetMessage(GameRoomManager.MakeNetMessage_RoomList());
            });

            netServer.RegisterSimpleMessageHandler("C2FS_RemoveRoom", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_RemoveRoom]");

                var user = ToUser(sender);
                if (null == user) return;

                var net_roomID = JSerialization.Deserialize<long>(reader);

                // An unknown ID resolves to no room, so this returns false and the reply is
                // "NoRoom".
                var ret = GameRoomManager.RemoveGameRoom(net_roomID);

                sender.SendSimpleMessage("FS2C_RemoveRoom", ret ? "ok" : "NoRoom");
            });

            netServer.RegisterSimpleMessageHandler("C2FS_GetGameRoomDetail", (sender, reader) =>
            {
                // There is no login check here, and an unknown room ID gets no reply at all.
                var net_roomID = JSerialization.Deserialize<long>(reader);

                var room = GameRoomManager.FindGameRoom(net_roomID);
                if (room != null)
                    sender.SendSimpleMessage("FS2C_GetGameRoomDetail", "ok", room.NetGameRoom);
            });

            netServer.RegisterSimpleMessageHandler("C2FS_EnterGameRoom", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_EnterGameRoom]");
                var user = ToUser(sender);
                if (null == user) return;

                var net_roomID = JSerialization.Deserialize<long>(reader);

                var room = GameRoomManager.FindGameRoom(net_roomID);
                if (null == room)
                {
                    sender.SendSimpleMessage("FS2C_EnterGameRoom", "NoRoom");
                    return;
                }

                // A room that is already in game refuses entry.
                if (room.RoomState == eNetRoomState.InGame)
                {
                    sender.SendSimpleMessage("FS2C_EnterGameRoom", "AlreadStarted");
                    return;
                }

                // The reply goes out before EnterUser, so the sender has the room data before it
                // is added to the room.
                sender.SendSimpleMessage("FS2C_EnterGameRoom", "ok", room.NetGameRoom);

                room.EnterUser(user, true);
            });

            netServer.RegisterSimpleMessageHandler("C2FS_LeaveRoom", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_EnterGameRoom]");
                var user = ToUser(sender);
                if (null == user) return;

                var net_roomID = JSerialization.Deserialize<long>(reader);

                // The user leaves the room named in the payload, not necessarily user.GameRoom.
                var room = GameRoomManager.FindGameRoom(net_roomID);
                if (null == room)
                {
                    sender.SendSimpleMessage("FS2C_LeaveRoom", "NoRoom");
                    return;
                }

                room.LeaveUser(user.UserID, true);

                sender.SendSimpleMessage("FS2C_LeaveRoom", "ok");
            });

            netServer.RegisterSimpleMessageHandler("C2FS_StartDreamCity", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_StartDreamCity]");
                var user = ToUser(sender);
                if (null == user) return;

                long net_roomID = JSerialization.Deserialize<long>(reader);
                string net_dreamCityType = JSerialization.Deserialize<string>(reader);

                // An unknown room ID returns without any reply or broadcast.
                var room = GameRoomManager.FindGameRoom(net_roomID);

                if (null == room) return;

                var dreamCity = room.StartDreamCity(net_dreamCityType);

                room.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_StartDreamCity", dreamCity.NetDreamCity));
            });

            netServer.RegisterSimpleMessageHandler("C2FS_ForceEndDreamCity", (sender, reader) =>
            {
                JLogger.WriteFormat("[C2FS_ForceEndDreamCity]");
                var user = ToUser(sender);
                // Works on the user's current room; no payload is read.
                if (null == user || null == user.GameRoom) return;

                user.GameRoom.ForceEndDreamCity();

                user.GameRoom.BroadcastNetMessage(JNetMessage.MakeSimple("FS2Noti_EndDreamCity"));
            });
        }

        private static void registerUser(JNetTcpServer netServer)
        {
            // This message is accepted and ignored.
            netServer.RegisterSimpleMessageHandler("C2FS_ClientType", (sender, reader) =>
            {
                return;
            });

            netServer.RegisterSimpleMessageHandler("C2FS_LoginField", (sender, reader) =>
            {
                // A peer whose Tag already holds a user is told "AlreadyLogin", and no second user
                // is created.
                var user = sender.Tag as DcfsUser;
                if (user != null)
                {
                    user.NetSendMessage(JNetMessage.MakeSimple("FS2C_LoginField", "AlreadyLogin"));
                    JLogger.WriteFormat("Already Login:" + user.Nickname);
                    return;
                }

                var net_user = JSerialization.Deserialize<DcNetData_User>(reader);
                JLogger.WriteFormat("C2FS_LoginField:" + net_user.UserID);

                // Each user gets its own object under UserRoot, named after the user ID, with a
                // DcfsUser component that is initialized from the login data and this peer.
                user = JUtil.CreateGameObject($"User-{net_user.UserID}", ServerRoot.UserRoot).AddComponent<DcfsUser>();
                user.Initialize(net_user, sender);

                user.NetSendMessage(JNetMessage.MakeSimple("FS2C_LoginField", "ok"));
            });
        }
    }
}
