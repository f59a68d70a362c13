// What each program's scene holds: the root component and the settings its inspector would hold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zensator;
using Zensator.Network;

namespace Start
{
    public static partial class Scenes
    {
        static readonly Dictionary<string, Func<StartOptions, Component>> _scenes = new Dictionary<string, Func<StartOptions, Component>>
        {
            { "EngineServer", EngineServer },
            { "EngineLobby", EngineLobby },
            { "UdpServer", UdpServer },
            { "UdpClient", UdpClient },
            { "Touch", Touch },
            { "ImageHelper", ImageHelper },
            { "MoviePlayer", MoviePlayer },
            { "ThirdPerson", ThirdPerson },
            { "PathFinder", PathFinder },
            { "SyncMovement", SyncMovement },
            { "EngineTest", EngineTest },
            { "GameTest", GameTest },
            { "WebServer", WebServer },
            { "ContentServer", ContentServer },
            { "WebClient", WebClient },
            { "WebDownload", WebDownload },
            { "WebSocket", WebSocketClient },
            { "Serialization", Serialization },
            { "SceneChange", SceneChange },
            { "AssetLoad", AssetLoad },
            { "Hud", Hud },
            { "Windows", UiWindows },
            { "DataTables", DataTables },
            { "ContentClient", ContentClient },
            { "ActionScript", ActionScript },
            { "FieldServer", FieldServer },
            { "FieldClient", FieldClient },
            { "DinoAdventure", DinoAdventure },
            { "DinoAdventureServer", DinoAdventureServer },
            { "JOne", JOne },
            { "ClientHub", ClientHub },
            { "DreamCity", DreamCity },
            { "DreamCityServer", DreamCityServer },
            { "MetaCampus", MetaCampus },
            { "MetaCampusServer", MetaCampusServer },
            { "DreamFantasia", DreamFantasia },
            { "DreamFantasiaServer", DreamFantasiaServer },
            { "DinoEcosystem", DinoEcosystem },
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
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_TcpOneServer;
                if (options.Port > 0) root.NetSetting.FieldServerPort = options.Port;
            });
        }

        // The host's hand: its steps run on the frame loop, and the program quits when they are done.
        static HostScript Host(Func<HostScript, Task> steps)
        {
            var host = new GameObject("Host").AddComponent<HostScript>();
            host.Steps = steps;
            return host;
        }

        static void Log(string line) => Console.WriteLine(line);

        // JInputSystem turns the mouse into touch events; the host touches the screen (each --touch "x,y x,y ...":
        // press at the first point, drag through the others, let go at the last; one point is a click).
        static Component Touch(StartOptions options)
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var input = CreateRoot<JInputSystem>("InputSystem", null);
            foreach (var name in new[] { JEvents.OnTouchDown, JEvents.OnTouchDrag, JEvents.OnTouchUp, JEvents.OnTouchClick })
                JEventHandler.RegisterEvent(name, (Action)(() => Log($"[Touch] {name} at {input.MousePosition} moved {input.MouseMovement}")));

            var touches = options.Touches.Count > 0 ? options.Touches : new List<Vector2[]>
            {
                new[] { new Vector2(100, 100), new Vector2(140, 100), new Vector2(180, 120) },
                new[] { new Vector2(300, 200) },
            };
            Host(async host =>
            {
                foreach (var points in touches)
                    await host.Touch(points);
            });
            return input;
        }

        // JImageHelper loads an image (--file, else the self-test's picture), crops its middle, turns it, flips it and
        // saves the results as PNG and JPG into --out (else ImageHelper in the temporary folder).
        static Component ImageHelper(StartOptions options)
        {
            string image = options.File ?? Path.Combine(Application.dataPath, "Resources/Test/TestImage.png");
            string output = options.Out ?? Path.Combine(Path.GetTempPath(), "ImageHelper");
            return Host(async host =>
            {
                Directory.CreateDirectory(output);
                var source = JImageHelper.LoadRuntimeImage(image);
                if (source == null)
                {
                    Log("[Image] cannot read " + image);
                    return;
                }
                Log($"[Image] loaded {image} {source.width}x{source.height}");

                var crop = JImageHelper.CropTexture(source, source.width / 4, source.height / 4, source.width / 2, source.height / 2);
                var rotated = JImageHelper.RotateTextureCW(crop);
                // The texture's rows read back as bytes are bottom row first: made into a texture as image bytes (top
                // row first, flipped in) they come out upside down.
                byte[] bytes = null;
                var flipped = JImageHelper.MakeTextureRGBA(crop.width, crop.height, JImageHelper.Color32ArrayToByteArray(crop.GetPixels32(), ref bytes));
                var mirror = new Color32[crop.width * crop.height];
                JImageHelper.RotateImage(crop.GetPixels32(), mirror, crop.width, crop.height, eImageOrientationType.FlipHorizontal);
                var mirrored = JImageHelper.MakeTextureRGBA(crop.width, crop.height);
                mirrored.SetPixels32(mirror);

                Save("crop.png", crop);
                Save("rotated.png", rotated);
                Save("flipped.png", flipped);
                Save("mirrored.jpg", mirrored);
                await Task.CompletedTask;
            });

            void Save(string name, Texture2D texture)
            {
                string path = Path.Combine(output, name);
                if (name.EndsWith(".png")) JImageHelper.SavePNG(texture, path);
                else JImageHelper.SaveJPG(texture, path);
                Color32 bottomLeft = texture.GetPixel(0, 0), topLeft = texture.GetPixel(0, texture.height - 1);
                Log($"[Image] saved {path} {texture.width}x{texture.height} bottom-left {bottomLeft} top-left {topLeft}");
            }
        }

        // JMoviePlayer plays a video (--video, a path under StreamingAssets) into a RawImage through the stand-in's video
        // player and raises its ready event.
        static Component MoviePlayer(StartOptions options)
        {
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var screen = new GameObject("Screen", typeof(RectTransform)).AddComponent<RawImage>();
            screen.transform.SetParent(canvas.transform, false);
            screen.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 180);

            var player = CreateRoot<JMoviePlayer>("MoviePlayer", root =>
            {
                root._output_image = screen;
                root._video_path = options.Video ?? "Test/TestMovie.mp4";
                root._auto_play = true;
            });
            bool ready = false;
            player._event_ready = () =>
            {
                ready = true;
                Log($"[Movie] ready: {player._video_path} on a {screen.texture.width}x{screen.texture.height} texture, playing {player.IsPlaying}, shown {screen.enabled}");
            };
            Host(async host =>
            {
                await host.Until(() => ready, 10f);
                await host.Frames(30);
                Log($"[Movie] playing {player.IsPlaying}, looping {player.Loop}");
            });
            return player;
        }

        // A pawn moved by JThirdPersonActorController from the keys the host holds (--keys, e.g. "WD"), a
        // JSimpleThirdPersonCameraController following it, then a camera shake.
        static Component ThirdPerson(StartOptions options)
        {
            new GameObject("PlayerInput").AddComponent<JPlayerInput>();
            var pawnObject = new GameObject("Pawn");
            pawnObject.SetActive(false);
            var pawn = pawnObject.AddComponent<JPawn>();
            var controller = pawnObject.AddComponent<JThirdPersonActorController>();

            var camera = CreateRoot<JSimpleThirdPersonCameraController>("CameraController", root =>
            {
                root.gameObject.AddComponent<Camera>();
                root.Character = pawnObject;
            });
            pawnObject.SetActive(true);

            var keys = (options.Keys ?? "W").Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k.ToString().ToUpperInvariant())).ToArray();
            Host(async host =>
            {
                await host.Frames(1);
                camera.ResetPosition();
                Log($"[ThirdPerson] pawn {pawn.Position} camera {camera.transform.position}");
                await host.HoldKeys(keys, 60, i =>
                {
                    if (i % 15 == 14)
                        Log($"[ThirdPerson] keys {options.Keys ?? "W"}: pawn {pawn.Position} facing {pawn.ForwardDirection} camera {camera.transform.position}");
                });
                await host.Frames(120);
                Vector3 rest = camera.transform.position;
                Log($"[ThirdPerson] stopped: pawn {pawn.Position} camera {rest} ({(rest - pawn.Position)} from the pawn)");

                camera.ShakePosition(0.5f, 0.3f);
                float largest = 0f;
                for (int i = 0; i < 40; i++)
                {
                    await host.Frames(1);
                    largest = Mathf.Max(largest, (camera.transform.position - rest).magnitude);
                }
                Log($"[ThirdPerson] shake: the camera moved up to {largest:F3} from its place and came back to {(camera.transform.position - rest).magnitude:F3}");
            });
            return pawn;
        }

        // JPathFinder asks the pathfinding stand-in for a path to --target (else 100,0,50) and walks it.
        static Component PathFinder(StartOptions options)
        {
            var finder = CreateRoot<JPathFinder>("PathFinder", null);
            var target = options.Target ?? new Vector3(100, 0, 50);
            bool arrived = false;
            JEventHandler.RegisterEvent(finder.gameObject, "OnPath_Completed", (Action<bool>)(found => Log($"[PathFinder] path found {found}: {string.Join(" ", finder.PathPoints)}")));
            JEventHandler.RegisterEvent(finder.gameObject, "OnPath_Arrived", (Action)(() => arrived = true));
            Host(async host =>
            {
                finder.FindPath(target);
                int frame = 0;
                await host.Until(() =>
                {
                    if (++frame % 30 == 0) Log($"[PathFinder] at {finder.Position}");
                    return arrived;
                });
                Log($"[PathFinder] arrived at {finder.Position}, {Vector3.Distance(finder.Position, target):F2} from {target}");
            });
            return finder;
        }

        // A remote pawn moved by JSyncMovement from the states a remote client sends (the host sends one every 0.2 s of a
        // walk at 4 units a second, turning at 30 degrees a second).
        static Component SyncMovement(StartOptions options)
        {
            var pawn = CreateRoot<JPawn>("RemotePawn", null);
            var sync = new JSyncMovement(pawn.transform, JSyncMovement.eInterpolationType.Time, JSyncMovement.eRotationType.Angle);
            Host(async host =>
            {
                float sent = -1f, start = Time.time;
                while (Time.time - start < 2f)
                {
                    float t = Time.time - start;
                    if (sent < 0f || t - sent >= sync._sync_duration)
                    {
                        sent = t;
                        sync._sync_angle = 30f * t;
                        sync._sync_position = new Vector3(4f * t, 0f, 0f);
                        Log($"[SyncMovement] received {sync._sync_position} angle {sync._sync_angle:F1}");
                    }
                    sync.Update();
                    if (Time.frameCount % 3 == 0) Log($"[SyncMovement] pawn at {pawn.Position} turned {pawn.transform.eulerAngles.y:F1}");
                    await host.Frames(1);
                }
            });
            return pawn;
        }

        // The engine's self-test: TestJEngine runs its TestRunAll on Awake; the host then runs its other checks one
        // after another, as they would be run from the editor, and then works the character viewer test scene
        // (TestScene_CharacterViwerManager and TestScene_CameraController) from the keyboard and mouse.
        static Component EngineTest(StartOptions options)
        {
            // Assets named without a type come from Resources.
            JAssetManager.DefaultAssetType = Zensator.eAssetType.UnityResources;
            var test = CreateRoot<Zensator.Tests.TestJEngine>("TestJEngine", null);
            var viewer = CharacterViewer();
            var camera = viewer.MainCamera.transform;
            Host(async host =>
            {
                await host.Frames(30);
                await test.TestRunAll_Assets();
                test.TestSerialization_NetData();
                test.TestSerialization_NormalGameObject();
                test.TestSerialization_JActor();
                test.TestSerialization_GameInstance();
                // TestSerialization_Prefabs, _Prefabs2 and _HierPrefabs instantiate the editor's test prefabs
                // (TestSerializationActor, TestSerializationHierActor), which are not in the repository.
                Log("[EngineTest] skipped TestSerialization_Prefabs, _Prefabs2, _HierPrefabs: their prefabs are not in the repository");
                await test.TestSerialization_LoadServerPrefabs();

                Log($"[Viewer] showing {Shown()}, camera at {camera.position} angles {camera.eulerAngles}");
                foreach (var key in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.LeftArrow })
                {
                    await host.HoldKeys(new[] { key }, 1);
                    Log($"[Viewer] {key}: showing {Shown()}, camera at {camera.position} angles {camera.eulerAngles}");
                }
                await host.HoldKeys(new[] { KeyCode.W }, 30);
                Log($"[Viewer] W: camera at {camera.position}");
                await host.HoldKeys(new[] { KeyCode.Return }, 1);
                Log($"[Viewer] Return: camera at {camera.position}");
                await host.HoldKeys(new[] { KeyCode.P, KeyCode.O }, 1);
                Log($"[Viewer] P, O: info shown {viewer.ViewerInfo.activeSelf}, list shown {viewer.ChLst_ScrollView.activeSelf}, {viewer.ChLst_Content.transform.childCount} list items");
            });
            return test;

            string Shown()
            {
                for (int i = 0; i < viewer.ChLst.transform.childCount; i++)
                    if (viewer.ChLst.transform.GetChild(i).gameObject.activeSelf) return viewer.ChLst.transform.GetChild(i).name;
                return "nothing";
            }
        }

        // The character viewer test scene: a camera, the models (children of ChLst, one shown at a time), the model
        // list (an item template with a Text, cloned into the content) and the info panel.
        static TestScene_CharacterViwerManager CharacterViewer()
        {
            var mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.SetActive(false);
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<TestScene_CameraController>().MainCamera = mainCamera;

            var models = new GameObject("ChLst");
            foreach (var name in new[] { "1.Crusader", "2.VampireQueen", "5.DemonDragon" })
            {
                var model = new GameObject(name);
                model.transform.SetParent(models.transform, false);
                model.SetActive(false);
            }
            var scrollView = new GameObject("ChLst_ScrollView", typeof(RectTransform));
            var content = new GameObject("ChLst_Content", typeof(RectTransform));
            content.transform.SetParent(scrollView.transform, false);
            var item = new GameObject("ChLst_Item", typeof(RectTransform));
            item.SetActive(false);
            new GameObject("Text", typeof(RectTransform), typeof(Text)).transform.SetParent(item.transform, false);

            var viewer = CreateRoot<TestScene_CharacterViwerManager>("CharacterViewer", root =>
            {
                root.ChLst = models;
                root.ChLst_ScrollView = scrollView;
                root.ChLst_Content = content;
                root.ChLst_Item = item;
                root.MainCamera = mainCamera;
                root.ViewerInfo = new GameObject("ViewerInfo");
            });
            mainCamera.SetActive(true);
            return viewer;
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

        // ContentServer (--port N, else 5000, the port of the content server URL the roots hold): the content server's
        // stand-in on 127.0.0.1, answering the web clients and serving the files of the folder --files.
        static Component ContentServer(StartOptions options)
        {
            int port = options.Port > 0 ? options.Port : 5000;
            var server = new ContentServerApi.ContentServer(port, options.Files);
            return Host(async host =>
            {
                Log("[ContentServer] ready on port " + port);
                await new TaskCompletionSource<bool>().Task;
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
