/*
 * Answers web requests locally in place of a content server. DcfsServerRoot installs it as the
 * custom web message handler when the virtual content server setting is on. OnMessage switches on
 * the method name and builds each reply with Result. StartRoom, JoinRoom and Make return the
 * shared test room with the status; the other known methods return only the status.
 */
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
    public class DcfsVirtualContentServer : ICustomWebMessageHandler
    {
        /// <summary>
        /// Shared by every instance and null until InitializeTestNetDatas runs; in that case Result
        /// returns just the status.
        /// </summary>
        public static DcNetData_GameRoom NetGameRoom;
        public DcfsServerRoot ServerRoot { get { return DcfsServerRoot.Instance; } }
        public DcfsGameRoomManager GameRoomManager { get { return ServerRoot.GameRoomManager; } }

        public virtual string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            switch (method_name)
            {
                case "GameRoom/StartRoom":
                    {
                        var req = JUtil.FromJsonAnonymousType(json, new { GameRoomID = 0L });
                        return Result("", NetGameRoom);
                    }
                case "GameRoom/Leave":
                    {
                        var req = JUtil.FromJsonAnonymousType(json, new { GameRoomID = 0L });
                        return Result("");
                    }
                case "GameRoom/UserList":
                    {
                        return Result("");
                    }
                case "GameRoomList/List":
                    {
                        return Result("");
                    }
                case "GameRoomList/JoinRoom":
                    {
                        var req = JUtil.FromJsonAnonymousType(json, new { GameRoomID = 0L });
                        return Result("", NetGameRoom);
                    }
                case "GameRoomList/Make":
                    {
                        var req = JUtil.FromJsonAnonymousType(json, new { GameRoomID = 0L });
                        return Result("", NetGameRoom);
                    }
                case "GameRoomList/Remove":
                    {
                        return Result("");
                    }
            }

            // Method names not in the switch get an empty reply.
            return "";
        }

        public virtual void InitializeTestNetDatas()
        {
            NetGameRoom = MakeNetGameRoom();
        }

        /// <summary>
        /// Builds a fresh room with a new Guid, in the lobby state, as an instance-scene room.
        /// </summary>
        public static DcNetData_GameRoom MakeNetGameRoom()
        {
            return new DcNetData_GameRoom()
            {
                Guid = JUniqueID.NewID(),
                RoomName = "TestRoom",
                MapName = "",
                RoomState = eNetRoomState.LobbyRoom,
                NetRoomType = eNetRoomType.InstanceScene,
            };
        }

        /// <summary>
        /// With no data the reply is the bare status string. Otherwise status and data are
        /// serialized together as a two-element JSON array; for example, status "ok" with a room
        /// gives ["ok", {room fields}].
        /// </summary>
        public static string Result(string status, object netdata = null)
        {
            if (netdata == null) return status;

            return JUtil.ToJson(new object[]
            {
                status,
                netdata
            });
        }
    }
}
