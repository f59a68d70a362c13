// What each program's scene holds: the root component and the settings its inspector would hold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Network;

namespace Start
{
    public static class Scenes
    {
        static readonly Dictionary<string, Func<StartOptions, Component>> _scenes = new Dictionary<string, Func<StartOptions, Component>>
        {
            { "EngineServer", EngineServer },
            { "WebServer", WebServer },
            { "WebClient", WebClient },
            { "WebDownload", WebDownload },
            { "WebSocket", WebSocketClient },
            { "Serialization", Serialization },
        };

        public static IEnumerable<string> Names => _scenes.Keys;

        public static Component Create(StartOptions options)
        {
            return _scenes.TryGetValue(options.Name, out var create) ? create(options) : null;
        }

        // The scene's objects are loaded inactive, their inspector settings are applied, then they wake up.
        static T CreateRoot<T>(string name, Action<T> settings) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var root = go.AddComponent<T>();
            settings?.Invoke(root);
            go.SetActive(true);
            return root;
        }

        static Component EngineServer(StartOptions options)
        {
            return CreateRoot<JServerRoot>("EngineServer", root =>
            {
                if (options.Port > 0) root.NetSetting.FieldServerPort = options.Port;
            });
        }

        // A JWebListener on --port, else on the port of the content server URL the root holds; it answers every GET
        // and POST with its status.
        static Component WebServer(StartOptions options)
        {
            return CreateRoot<JEngineRoot>("WebServer", root =>
            {
                int port = options.Port > 0 ? options.Port : new Uri(root.ContentServerSetting.ContentServerUrl).Port;
                root.CustomEvents.OnStart = () =>
                {
                    if (new JWebListener().StartHttpListener(port))
                    {
                        Debug.Log("[WebServer] JWebListener on http://*:" + port + "/");
                    }
                    else
                    {
                        Debug.Log("[WebServer] JWebListener could not listen on port " + port);
                        Application.Quit();
                    }
                };
            });
        }

        // Asks the content server at --url (the root's ContentServerUrl, copied into JWebBase.BaseUrl on Awake) for
        // field server data through JWebRequest, JUnityWebRequest and JBestWebRequest, prints each parsed
        // [result, data] reply, then quits.
        static Component WebClient(StartOptions options)
        {
            return CreateRoot<JEngineRoot>("WebClient", root =>
            {
                if (options.Url != null) root.ContentServerSetting.ContentServerUrl = options.Url;
                root.CustomEvents.OnStart = () => quitAfter("WebClient", callContentServer);
            });
        }

        static async Task callContentServer()
        {
            printServerInfo("JWebRequest GET", await JWebRequest.SendWebMessage<JNetData_ServerInfo>(eWebRequestMethod.Get, "FieldServer/Get", "Field1"));
            printServerInfo("JWebRequest POST", await JWebRequest.SendWebMessage<JNetData_ServerInfo>(eWebRequestMethod.Post, "FieldServer/Open",
                new JNetData_ServerInfo { FieldName = "Field2", ServerIp = "127.0.0.1", ServerPort = 3701 }));
            printServerInfo("JUnityWebRequest GET", await JUnityWebRequest.SendWebMessage<JNetData_ServerInfo>(eWebRequestMethod.Get, "FieldServer/Get", "Field3"));
            printServerInfo("JUnityWebRequest POST", await JUnityWebRequest.SendWebMessage<JNetData_ServerInfo>(eWebRequestMethod.Post, "FieldServer/Open",
                new Dictionary<string, string> { { "FieldName", "Field4" }, { "ServerIp", "127.0.0.1" }, { "ServerPort", "3702" } }));
            printServerInfo("JBestWebRequest GET", await JBestWebRequest.GetWebMessage<JNetData_ServerInfo>("FieldServer/Get", "fieldName", "Field5"));
            printServerInfo("JBestWebRequest POST", await JBestWebRequest.PostWebMessage<JNetData_ServerInfo>("FieldServer/Open",
                new JNetData_ServerInfo { FieldName = "Field6", ServerIp = "127.0.0.1", ServerPort = 3703 }));
        }

        static void printServerInfo(string call, (string result, JNetData_ServerInfo data) reply)
        {
            var info = reply.data;
            Debug.Log("[WebClient] " + call + ": result=\"" + reply.result + "\" " + (info == null ? "no data"
                : "field=" + info.FieldName + " server=" + info.ServerID + " " + info.ServerIp + ":" + info.ServerPort));
        }

        // Downloads --url into the file --file through JBestWebRequest.DownloadFile, prints the file's size, then quits.
        static Component WebDownload(StartOptions options)
        {
            return CreateRoot<JEngineRoot>("WebDownload", root =>
            {
                root.CustomEvents.OnStart = () => quitAfter("WebDownload", async () =>
                {
                    await JBestWebRequest.DownloadFile(options.Url, options.File);
                    Debug.Log("[WebDownload] " + options.File + ": " + (File.Exists(options.File) ? new FileInfo(options.File).Length + " bytes" : "no file"));
                });
            });
        }

        // Connects a JBestWebSocket to --url, sends "hello" once it is open, closes it when the answer comes, and
        // quits when it is closed.
        static Component WebSocketClient(StartOptions options)
        {
            return CreateRoot<JEngineRoot>("WebSocket", root =>
            {
                root.CustomEvents.OnStart = () =>
                {
                    var client = new JBestWebSocket();
                    var socket = client.ConnectWebSocket(options.Url);
                    socket.OnOpen += ws => ws.Send("hello");
                    socket.OnMessage += (ws, message) => client.Close();
                    socket.OnClosed += (ws, code, message) => Application.Quit();
                    socket.OnError += (ws, error) => Application.Quit();
                };
            });
        }

        // A user (a JUser entity with its app instance and its room-user net data) saved to --file (else a file in
        // the temp folder) and loaded into a new user, copied through memory, and cloned; each is printed.
        static Component Serialization(StartOptions options)
        {
            return CreateRoot<JEngineRoot>("Serialization", root =>
            {
                string file = options.File ?? Path.Combine(Path.GetTempPath(), "zensator-user.jbn");
                root.CustomEvents.OnStart = () => quitAfter("Serialization", () => roundTrip(file));
            });
        }

        static async Task roundTrip(string file)
        {
            var user = JEntity.NewEntity<JUser>();
            user.Name = "tester";
            user.AssetName = "Avatars/Knight";
            user.Position = new Vector3(1, 2, 3);
            user.RotationY = 90;
            user.InitializeGameInstance();
            user.AppInstance.AssetName = "Apps/Lobby";
            user.NetRoomUser.UserName = "tester";
            user.NetRoomUser.RoomGuid = 7;
            printUser("original", user);

            await user.SaveToFileAsync(file);
            var loaded = JEntity.NewEntity<JUser>();
            loaded.Name = "loaded";
            await loaded.LoadFromFileAsync(file);
            printUser("file " + new FileInfo(JFile.GetFullPath(file)).Length + " bytes", loaded);

            byte[] memory = JFastSerialization.SerializeToMemory(user.gameObject);
            printUser("memory " + memory.Length + " bytes", JFastSerialization.DeserializeFromMemory<GameObject>(memory).GetComponent<JUser>());

            printUser("clone", JObject.Clone(user.gameObject).GetComponent<JUser>());
        }

        static void printUser(string copy, JUser user)
        {
            Debug.Log("[Serialization] " + copy + ": " + user.Name + " asset=" + user.AssetName + " at " + user.Position
                + " yaw=" + Mathf.RoundToInt(user.RotationY) + " app=" + (user.AppInstance == null ? "none" : user.AppInstance.AssetName)
                + " room-user=" + user.NetRoomUser.UserName + "#" + user.NetRoomUser.UserGuid + " room=" + user.NetRoomUser.RoomGuid);
        }

        // Runs a job on the frame loop, prints what it throws, and quits when it is over.
        static async void quitAfter(string name, Func<Task> job)
        {
            try
            {
                await job();
            }
            catch (Exception e)
            {
                Debug.Log("[" + name + "] failed: " + e.GetBaseException().Message);
            }
            Application.Quit();
        }
    }
}
