/*
 * Answers content-server web requests locally when the virtual content server is on. It matches
 * the method name and returns strings in the same form the real server's replies take. The
 * constructor fills three static records: a test user, a field-server entry and a game room. Every
 * later reply reads or changes these shared records, so building a second instance replaces them.
 */
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
    public class DcVirtualContentServer : ICustomWebMessageHandler
    {
		static public DcNetData_User		NetUser;
        static public JNetData_ServerInfo	NetServerInfo;
		static public DcNetData_GameRoom	NetGameRoom;

		static public long					SchoolClassID = 1;

		static public bool UsingContentServer => DcClientInstance.ClientRoot.UsingContentServer;
		static public bool UsingVirtualFieldServer => DcClientInstance.ClientRoot.UsingVirtualFieldServer;

        virtual public string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            switch (method_name)
            {
                case "Authentication/Login":
                    {
                        // Only the login ID is used. It is copied into the shared user's nickname,
                        // name and login ID, and the password is ignored.
                        var json_value = JUtil.FromJsonAnonymousType(json, new { LoginID = "", Password = "" });
                        NetUser.Nickname = NetUser.Name = NetUser.LoginID = json_value.LoginID;
                        return Result("", NetUser);
                    }
                case "Authentication/SignUp":
                    {
                        // The sign-up payload is cast to DcNetData_User and sent back unchanged.
                        var sign_up_user = (DcNetData_User)json;
                        return Result("", sign_up_user);
                    }
                case "Authentication/LoadUserData":
                    {
                        var json_value = JUtil.FromJsonAnonymousType(json, new { LoginID = "", Password = "" });
                        NetUser.Nickname = NetUser.Name = NetUser.LoginID = json_value.LoginID;
                        return Result("", NetUser);
                    }
                case "Authentication/SecondPassword":
                    {
                        // Index 1 matches the order SecondPasswordAsync sends: user ID first, then
                        // the password.
                        var second_password = parameters[1];
                        return Result("", null);
                    }
                case "Authentication/SignUpCheckID":
                    {
                        return Result("", null);
                    }
                case "Authentication/SignUpCheckEmail":
                    {
                        return Result("", null);
                    }
                case "FieldServer/Get":
                    {
                        return Result("", NetServerInfo);
                    }
            }
            // An unmatched method name gets an empty reply.
            return "";
        }

        public DcVirtualContentServer()
        {
			NetUser = MakeNetUser("test1");
            // The field-server entry copies the IP and port from NetSetting. getFieldServerInfo
            // later writes those same values back.
            NetServerInfo = MakeNetFieldServer(1);
            NetGameRoom = MakeNetGameRoom();
        }

		static public DcNetData_User MakeNetUser(string loginId)
		{
			return new DcNetData_User() { UserID = JUniqueID.NewID(), Nickname = loginId, Name = loginId, LoginID = loginId, SchoolClassID = SchoolClassID };
		}

		static public DcNetData_GameRoom MakeNetGameRoom()
		{
			return new DcNetData_GameRoom() { Guid = JUniqueID.NewID(), RoomName = "TestRoom", MapName = "", RoomState = eNetRoomState.LobbyRoom, NetRoomType = eNetRoomType.InstanceScene };
        }
        static public JNetData_ServerInfo MakeNetFieldServer(long serverID)
        {
            return new JNetData_ServerInfo()
            {
				ServerID = serverID,
                ServerName = "FieldServer1",
                ServerIp = DcClientInstance.ClientRoot.NetSetting.FieldServerIP,
                ServerPort = DcClientInstance.ClientRoot.NetSetting.FieldServerPort,
                FieldName = "",
                MaxUserCount = 10000,
                ServerOpenState = eServerOpenState.Active,
            };
        }
        /// <summary>
        /// When netdata is null, only the status string is returned. Otherwise the reply is a
        /// two-element JSON array, so Result("", NetUser) gives the array of "" and the serialized
        /// user.
        /// </summary>
        static public string Result(string status, object netdata)
        {
            if (netdata == null)
            {
                return status;
            }
            return JUtil.ToJson(new object[] { status, netdata });
        }
    }

}
