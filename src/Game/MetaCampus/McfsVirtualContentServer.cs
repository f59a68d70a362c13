/*
 * Answers web requests in place of a real content server. The server root installs it when a
 * virtual content server is configured. Its constructor builds a single local field server entry
 * with ID 1 and stores it in the static NetServerInfo, replacing any earlier entry. OnMessage
 * handles only "Field/New", which creates a field on that server. Every other method name gets an
 * empty string.
 */
using Zensator.Network;
using System.Collections.Generic;
using static Zensator.Network.JBestWebRequest;
using UnityEngine;

namespace Zensator.Game.MetaCampus
{
    public class McfsVirtualContentServer : ICustomWebMessageHandler
    {
        public static McfsServerRoot ServerRoot => McfsServerRoot.Instance;
        public static bool UsingContentServer => ServerRoot.UsingContentServer;
        public static JNetData_ServerInfo NetServerInfo;
        public static List<JNetData_Field> NetFields = new List<JNetData_Field>();

        /// <summary>
        /// Needs McfsServerRoot.Instance to be set already, because MakeNetFieldServer reads its
        /// NetSetting.
        /// </summary>
        public McfsVirtualContentServer()
        {
            NetServerInfo = MakeNetFieldServer(1);
        }

        public string OnMessage(eWebRequestMethod httpMethod, string method_name, object json,
            string[] parameters)
        {
            if("Field/New" == method_name)
            {
                // Round-trips the request body through JSON to read it as a field; only MapName
                // and FieldGroupID are used.
                var netSchoolClass = JUtil.FromJson<JNetData_Field>(JUtil.ToJson(json));
                var netField = MakeNetField(NetServerInfo.ServerID);
                // Replaces the default test scene path and name with the requested map name.
                netField.UnitySceneName = netField.Name = netField.MapName = netSchoolClass.MapName;
                netField.FieldGroupID = netSchoolClass.FieldGroupID;
                // An empty status plus the field gives a two-element JSON array.
                return Result("", netField);
            }

            return "";
        }

        public static JNetData_Field MakeNetField(long serverID)
        {
            // Each call gets a fresh unique FieldID.
            var netField = new JNetData_Field
            {
                FieldID = JUniqueID.NewID(),
                ServerInfoID = serverID,
                SceneType = eSceneType.InstanceField,
                Name = "TestField",
                MapName = "",
                UnitySceneName = "Assets/Scenes/DinoAdventure/Field/DinoAdventureVillage.unity",
            };
            return netField;
        }

        public static JNetData_ServerInfo MakeNetFieldServer(long serverID)
        {
            var netFieldServer = new JNetData_ServerInfo
            {
                ServerID = serverID,
                ServerName = "FieldServer1",
                ServerIp = "127.0.0.1",
                ServerPort = ServerRoot.NetSetting.FieldServerPort,
                FieldName = "",
                MaxUserCount = 10000,
                ServerOpenState = eServerOpenState.Active
            };
            return netFieldServer;
        }

        public static string Result(string status, object netdata)
        {
            // Without data, the status is returned bare, not wrapped in an array, so Result("",
            // null) returns "".
            if (null == netdata) { return status; }
            return JUtil.ToJson(new object[] { status, netdata });
        }

    }
}
