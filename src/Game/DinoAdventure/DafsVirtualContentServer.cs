/*
 * Answers web requests in-process in place of a real content server. The constructor stores a
 * field-server record with ID 1 in static state and reads its port from the server root, so
 * DafsServerRoot.Instance must exist before construction. OnMessage handles only "Field/New",
 * which builds a new field on that server from the requested map and group. Any other method name
 * gets the NotSupposted code.
 */
using System.Collections.Generic;
using Zensator.Network;

namespace Zensator.Game.DinoAdventure
{
    public class DafsVirtualContentServer : ICustomWebMessageHandler
    {
        public static JNetData_ServerInfo NetServerInfo;
        public static List<JNetData_Field> NetFields = new List<JNetData_Field>();
        
        public static DafsServerRoot ServerRoot => DafsServerRoot.Instance;
        public static bool UsingContentServer => ServerRoot.UsingContentServer;

        public DafsVirtualContentServer()
        {
            NetServerInfo = MakeNetFieldServer(1);
        }

        public string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            if (method_name == "Field/New")
            {
                // Serialising the incoming object and reading it back turns whatever shape arrived
                // into a typed field record.
                var netField = JUtil.FromJson<JNetData_Field>(JUtil.ToJson(json));
                JNetData_Field newField = MakeNetField(NetServerInfo.ServerID);
                // The requested map name replaces both the default name and the default scene
                // path. For example, a request with MapName "Village" yields Name, MapName and
                // UnitySceneName all set to "Village".
                newField.UnitySceneName = newField.Name = newField.MapName = netField.MapName;
                newField.FieldGroupID = netField.FieldGroupID;
                return Result(JResCode.Ok, newField);
            }

            return JResCode.NotSupposted;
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
                UnitySceneName = "Assets/Scenes/DinoAdventure/Field/DinoAdventureVillage.unity",// 다이노 맵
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
                ServerOpenState = eServerOpenState.Active
            };
        }

        public static string Result(string status, object netdata)
        {
            // With no payload, the bare status string is the whole reply.
            if (netdata == null)
            {
                return status;
            }

            return JUtil.ToJson(status, netdata);
        }
    }
}
