/*
 * Answers web requests locally when installed as the custom web message handler, and keeps a local
 * field-server record in static state. OnMessage handles only Field/New. For that request it
 * builds a new field record on the server from the request's map name and returns it in the
 * status-plus-data JSON form that Result produces. Any other method gets an empty string.
 */
using Zensator.Network;
using Net.Game.DreamFantasia;
using System.Collections.Generic;

namespace Zensator.Game.DreamFantasia
{
    public class DffsVirtualContentServer : ICustomWebMessageHandler
	{
		public static JNetData_ServerInfo NetServerInfo;
		public static DffsServerRoot ServerRoot => DffsServerRoot.Instance;
		public static bool UsingContentServer => ServerRoot.UsingContentServer;
		public static List<JNetData_Field> NetFields = new List<JNetData_Field>();

		#region Methods
		public DffsVirtualContentServer()
        {
			// Each construction replaces the shared static NetServerInfo with a server whose ID is
			// 1.
			NetServerInfo = MakeNetFieldServer(1);
		}

		public string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
		{
			switch (method_name)
			{
				case "Field/New":
					{
						// The incoming object is serialized and parsed back, which turns whatever
						// shape the caller sent into a JNetData_Field.
						JNetData_Field request = JUtil.FromJson<JNetData_Field>(JUtil.ToJson(json));
						JNetData_Field newNetField = MakeNetField(NetServerInfo.ServerID);
						// Name, scene name and map name all become the requested map name,
						// overriding the defaults from MakeNetField.
						newNetField.UnitySceneName = newNetField.Name = newNetField.MapName = request.MapName;
						newNetField.FieldGroupID = request.FieldGroupID;
						return Result("", newNetField);
					}
			}
			return "";
		}
		#endregion Methods

		#region Methods

		public static JNetData_Field MakeNetField(long serverID)
		{
			return new JNetData_Field()
			{
				FieldID = JUniqueID.NewID(),
				ServerInfoID = serverID,
				SceneType = eSceneType.InstanceField,
				Name = "TestField",
				MapName = "",
				UnitySceneName = "Assets/Scenes/DinoAdventure/Field/DinoAdventureVillage.unity"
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

		/// <summary>
		/// A null payload returns the bare status; otherwise the result is a two-element JSON array
		/// of status, then data.
		/// </summary>
		public static string Result(string status, object netdata)
		{
			return (netdata == null) ? status : JUtil.ToJson(new object[2]
			{
				status,
				netdata
			});
		}
		#endregion Methods
	}

}
