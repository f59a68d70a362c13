/*
 * Stands in for the content server when one is enabled, answering JBestWebRequest calls locally by
 * request path. Login and user-data requests rename the shared static NetUser after the given
 * login ID, the field-server request returns a server record built from the current net settings,
 * and the check calls succeed with an empty result. Replies go through Result, which sends a bare
 * status string or a JSON array of status and data.
 */
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeVirtualContentServer : ICustomWebMessageHandler
    {
        public static DeNetData_User NetUser;
        public static JNetData_ServerInfo NetServerInfo;
        
        public static bool UsingContentServer { get { return DeClientInstance.ClientRoot.UsingContentServer; } }
        public static bool UsingVirtualFieldServer { get { return DeClientInstance.ClientRoot.UsingVirtualFieldServer; } }

        public virtual string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            switch (method_name)
            {
                //------------------------------------------------------------------------------------------------- Authentication
                case "Authentication/Login":
                    {
                        var netLogin = JUtil.FromJsonAnonymousType(json, new { LoginID = "", Password = "" });
                        // Nickname, name and login ID are all overwritten with the login ID on the
                        // one shared user; the password is ignored.
                        NetUser.Nickname = NetUser.Name = NetUser.LoginID = netLogin.LoginID;

                        return Result("", NetUser);
                    }
                case "Authentication/SignUp":
                    {
                        // Echoes back the user object passed in, with no conversion from JSON.
                        var tempUser = (JNetData_User)json;

                        return Result("", tempUser);
                    }
                case "Authentication/LoadUserData":
                    {
                        var netLogin = JUtil.FromJsonAnonymousType(json, new { LoginID = "", Password = "" });
                        NetUser.Nickname = NetUser.Name = NetUser.LoginID = netLogin.LoginID;

                        return Result("", NetUser);
                    }
                case "Authentication/SecondPassword":
                    {
                        string b_password = parameters[1]; // 보안 비밀번호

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
                //------------------------------------------------------------------------------------------------- SchoolClass
                case "SchoolClass/GetOrNew":
                    {
                        var input = JUtil.FromJsonAnonymousType(json, new { School = "", Grade = 0, Class = 0 });
                        // Every class asked for is the one class there is, SchoolClassID.
                        return Result("", new JNetData_School() { SchoolClassID = SchoolClassID, School = input.School, Grade = input.Grade, Class1 = input.Class });
                    }
                //------------------------------------------------------------------------------------------------- FieldServer
                case "FieldServer/Get":
                    {
                        return Result("", NetServerInfo);
                    }
                //-------------------------------------------------------------------------------------------------
                default:
                    {
                        // Paths not listed here get an empty string.
                        return "";
                    }
            }
        }

        public DeVirtualContentServer()
        {
            // Both statics are replaced on each construction, so the latest handler's user and
            // server data win.
            NetUser = DeClientInstance.NetMyUser;
            
            NetServerInfo = MakeNetFieldServer(1);
        }

        public static DeNetData_User MakeNetUser(string loginId)
        {
            return new DeNetData_User
            {
                UserID = JUniqueID.NewID(),
                Nickname = loginId,
                Name = loginId,
                LoginID = loginId,
                SchoolClassID = SchoolClassID,
            };
        }

        public static JNetData_ServerInfo MakeNetFieldServer(long serverID)
        {
            var fieldNetServer = new JNetData_ServerInfo
            {
                ServerID = serverID,
                ServerName = "FieldServer1",
                ServerIp = DeClientInstance.ClientRoot.NetSetting.FieldServerIP,
                ServerPort = DeClientInstance.ClientRoot.NetSetting.FieldServerPort,
                FieldName = "",
                MaxUserCount = 10000,
                ServerOpenState = eServerOpenState.Active
            };
            return fieldNetServer;
        }

        public static string Result(string status, object netdata)
        {
            // With no data, only the status string is returned; otherwise a two-element JSON array
            // is built with the status first.
            if (null == netdata)
            {
                return status;
            }
            else
            {
                return JUtil.ToJson(new object[] { status, netdata });
            }
        }
        public static long SchoolClassID = 1;
    }
}
