/*
 * Answers web messages locally in place of a content server. The constructor builds one
 * server-info record, taking the port from the field server's network settings, and one field
 * record tied to it. OnMessage answers Field/New with that field as a status/data pair and returns
 * an empty string for any other method.
 */
using Zensator.Network;

namespace Zensator.Game
{
    public class JfsVirtualContentServer : ICustomWebMessageHandler
    {
        public static JfsServerRoot ServerRoot => JfsServerRoot.Instance;
        public static bool UsingContentServer => ServerRoot.UsingContentServer;

        public static JNetData_Field NetField;
        public static JNetData_ServerInfo NetServerInfo;

        public JfsVirtualContentServer()
        {
            // JfsServerRoot.Instance must be set first, since MakeNetFieldServer reads its
            // NetSetting; the records are static, so another construction replaces them.
            NetServerInfo = MakeNetFieldServer(1);
            NetField = MakeNetField(NetServerInfo.ServerID);
        }

        public string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            if (method_name == "Field/New")
            {
                var reqParams = json.FromJsonAnonymousType(new { FieldID = 0L, ServerInfoID = 0L });

                // Every Field/New call gets the same field made in the constructor, with an empty
                // status.
                return Result("", NetField);
            }

            return "";
        }
        public static JNetData_Field MakeNetField(long serverID)
        {
            return new JNetData_Field()
            {
                FieldID = JUniqueID.NewID(),
                ServerInfoID = serverID,
                SceneType = eSceneType.InstanceField,
                Name = "TestField",
                MapName = "",
                UnitySceneName = "DinoAdventureVillage",
            };
        }
        public static JNetData_ServerInfo MakeNetFieldServer(long serverID)
        {
            return new JNetData_ServerInfo()
            {
                ServerID = serverID,
                ServerName = "FieldServer1",
                ServerIp = "127.0.0.1",
                ServerPort = ServerRoot.NetSetting.FieldServerPort,
                FieldName = "",
                MaxUserCount = 10000,
                ServerOpenState = eServerOpenState.Active,
            };
        }
        /// <summary>
        /// Example: Result("ok", field) returns a JSON array of "ok" and the field; with null data
        /// the bare status string is returned without JSON wrapping.
        /// </summary>
        public static string Result(string status, object netdata)
        {
            if (netdata == null) return status;
            return JUtil.ToJson(new object[] { status, netdata });
        }
        //============================================================
    }
}
