// Scene of DinoEcosystem: its client (DeRoot) (see Scenes.cs).
using System.Linq;
using System.Threading.Tasks;
using CMF;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        // DeRoot's scene: the root with its settings (the asset manager and its Land rule tile, the lobby and world scenes
        // under the scene manager, the main avatar with its controller and keyboard input, the canvases, the camera, the
        // letterbox bars, the tile materials), the scene's managers (DeSaveLoadManager, DeGameObjectManager,
        // DeQuestManager, DeTutorialManager, DeResourceManager, DeInputSystem, DeFieldUnitInfo) and the engine's input
        // system, NetworkManager, PopupManager and DeepLinkManager (the launch link "dinoecosystem://...?uuid=ID" comes on
        // the command line: --link); the content server answered in-process (DeVirtualContentServer), the school portal
        // by its stand-in on 127.0.0.1. Prints the table loaded, the lobby window once it is open and the portal's
        // address; then the player's --step's.
        static Component DinoEcosystem(StartOptions options)
        {
            DeWorldPrefabs();
            DeTilePrefabs();
            DeMenuPrefabs();
            DePhysicsSettings();
            var portal = DeSchoolPortal(options);
            var client = CreateRoot<DeRoot>("DeRoot", root =>
            {
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                var s = root.Setting;
                s.DefaultCanvas = Child<Canvas>(root, "DefaultCanvas");
                s.DynamicCanvas = Child<Canvas>(root, "DynamicCanvas");
                s.PostCanvas = Child<Canvas>(root, "PostCanvas");
                root.ClientSetting.CanvasRoot = s.DefaultCanvas;
                root.HudSetting.HudRoot = Child<RectTransform>(s.DynamicCanvas, "HudRoot");
                s.MainCamera = MainCamera(new Vector3(0f, 20f, -20f));
                root.UICamera = Child<Camera>(root, "UICamera");
                for (int i = 0; i < root.Resolution.UIBlocRectTM.Length; i++)
                {
                    var bar = Child<Image>(s.PostCanvas, "UIBlock_" + (DeRoot.eUIBlockDirection)i);
                    bar.gameObject.SetActive(false);
                    root.Resolution.UIBlocRectTM[i] = bar.GetComponent<RectTransform>();
                }
                for (int i = 0; i < root.Resources.TileMats.Length; i++)
                    root.Resources.TileMats[i] = new Material(new Shader()) { name = "TileMat_" + i };

                s.AssetManager = Child<DeAssetManager>(root, "AssetManager");
                s.AssetManager.RuleTiles[(int)eRuleTile.Land] = DeLandRuleTile();

                Child<JGameInstance>(root, "GameInstance");
                Child<NetworkManager>(root, "NetworkManager");
                DePopupManager(root);
                SetSerialized(Child<DeepLinkManager>(root, "DeepLinkManager"), "fileName", "dinoecosystem");
                Child<AstarPath>(root, "AstarPath");
                Child<UnityEngine.EventSystems.EventSystem>(root, "EventSystem");
                Child<JInputSystem>(root, "InputSystem");
                Child<DeInputSystem>(root, "DeInputSystem");
                Child<DeSaveLoadManager>(root, "SaveLoadManager");
                Child<DeGameObjectManager>(root, "GameObjectManager");
                Child<DeQuestManager>(root, "QuestManager");
                Child<DeTutorialManager>(root, "TutorialManager");
                Child<DeResourceManager>(root, "ResourceManager");
                var unitInfo = Child<DeFieldUnitInfo>(s.DefaultCanvas, "FieldUnitInfo");
                unitInfo.RectTransform = unitInfo.gameObject.AddComponent<RectTransform>();

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.GameObject;
                sceneManager.GameObjectSceneSetting.AutoSearch = true;
                root.Managers.SceneManager = sceneManager;
                s.Scene_Lobby = DeLobbyScene(sceneManager, s.DefaultCanvas);
                s.Scene_DinoWorld = DeWorldScene(sceneManager, s.DefaultCanvas);
                s.MainAvatar = DeMainAvatar(s.Scene_DinoWorld);
                s.MainAvatarController = s.MainAvatar.GetComponent<DeAvatarPlayerController>();
                DeCameraRig(s.MainAvatar);
                sceneManager.GameObjectSceneSetting.StartScene = s.Scene_Lobby;
            });
            var host = Host(async host =>
            {
                var lobby = client.Scene_Lobby.Setting.Window_Lobby;
                await host.Until(() => lobby.gameObject.activeInHierarchy, 30f);
                Log("[DinoEcosystem] data: " + JGameBase.ProjectName + ", field objects " + string.Join(" ", JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar).Select(a => a.Key)));
                Log("[DinoEcosystem] window " + lobby.GetType().Name + " opened");
                await host.Frames(1);
                Log("[DinoEcosystem] school portal at " + portal.Url + ", launch id " + NetworkManager.uuid + ", popup " + DePopup());
                foreach (var step in options.Steps)
                {
                    var words = step.Split(' ', 2);
                    if (!await DeStep(host, client, words[0], words.Length > 1 ? words[1] : "")) break;
                }
                // A player stays until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        // One step of the player (--step "login id:password", "signup school,grade,class,email,id,password[,password
        // again]", "start" (game start: the portal login with the launch id of --link), "play" (skips the tutorial),
        // "paint KEY", "leave" (the app to the background: saved and uploaded), "quit"): works the windows as a player
        // would and prints what they show. False when the step did not get where it should (the next steps are skipped).
        static async Task<bool> DeStep(HostScript host, DeRoot client, string step, string arg)
        {
            var lobby = client.Scene_Lobby.Setting.Window_Lobby;
            switch (step)
            {
                case "login":
                {
                    // The login popup: the ID and password typed in, then login.
                    var typed = arg.Split(':');
                    lobby.Setting.SetActivePopup(DeWindow_Lobby.ePopupType.Login, true);
                    lobby.Setting.InputUserid.text = typed[0];
                    lobby.Setting.InputPassword.text = typed.Length > 1 ? typed[1] : "";
                    lobby.OnClick_Login();
                    return await DeInWorld(host, client, "login " + typed[0]);
                }
                case "start":
                    // "game start": the player is logged in through the school portal with the launch id and enters.
                    lobby.OnClick_GameStart();
                    await host.Until(() => NetworkManager.isLogin || DePopup() != "none", 30f);
                    Log("[DinoEcosystem] game start: portal login " + NetworkManager.isLogin + " as " + NetworkManager.nickName + " (user " + NetworkManager.userNo
                        + "), first login " + NetworkManager.isFirstLogin + ", popup " + DePopup());
                    return await DeInWorld(host, client, "game start");
                case "signup":
                {
                    // The sign-up popup: "school,grade,class,email,id,password[,password again]" typed in, then sign up; the
                    // login fields show the new ID when it is done.
                    var typed = arg.Split(',');
                    var form = lobby.SignUpSetting;
                    lobby.OnClick_OpenSignUp();
                    form.Init();
                    form.InputSchool.text = typed[0];
                    form.InputGrade.text = typed[1];
                    form.InputClass.text = typed[2];
                    form.InputEmail.text = typed[3];
                    form.InputUserid.text = form.InputName.text = typed[4];
                    form.InputPassword.text = typed[5];
                    form.InputPasswordValid.text = typed.Length > 6 ? typed[6] : typed[5];
                    lobby.Setting.InputUserid.text = "";
                    lobby.OnClick_SignUp();
                    try
                    {
                        await host.Until(() => lobby.Setting.InputUserid.text != "" || DeMessage() != null, 10f);
                    }
                    catch (System.TimeoutException)
                    {
                    }
                    Log("[DinoEcosystem] sign-up " + typed[4] + ": login fields \"" + lobby.Setting.InputUserid.text + "\", sign-up popup "
                        + lobby.Setting.PopupRoots[(int)DeWindow_Lobby.ePopupType.SignUp].activeSelf + ", message " + (DeMessage() ?? "none"));
                    return lobby.Setting.InputUserid.text != "";
                }
                case "play":
                {
                    // The player skips the tutorial the world opens with.
                    DeWindow_Tutorial tutorial = null;
                    await host.Until(() => (tutorial = JSingleton<JWindowManager>.Instance.FindWindow<DeWindow_Tutorial>()) != null && tutorial.IsActive, 10f);
                    tutorial.OnSkip_Tutorial();
                    await host.Frames(30);
                    Log("[DinoEcosystem] played: " + DeState(client));
                    return true;
                }
                case "paint":
                {
                    // The terrain quick slot holds the land of that key; the player touches the ground in the middle of the
                    // screen: the tile there is painted with it, or raised when it is of that land already.
                    var slot = client.Scene_DinoWorld.Window_DinoWorld.QuickSlots[(int)eInstallType.Terrain];
                    slot.DataInfoFieldObject = DeDataInfoManager.FindFieldObject(int.Parse(arg));
                    Input.SetMousePosition(new Vector2(Screen.width / 2, Screen.height / 2));
                    slot.Interaction();
                    await host.Frames(10);
                    Log("[DinoEcosystem] painted " + arg + ": " + DeState(client));
                    return true;
                }
                case "leave":
                {
                    // The player leaves the app (to the home screen): the world is saved to Save.dat and uploaded to the portal.
                    int uploads = DeUploads();
                    EngineLoop.Pause(true);
                    string save = Application.persistentDataPath + "/Data/Save.dat";
                    try
                    {
                        await host.Until(() => DeUploads() > uploads, 10f);
                    }
                    catch (System.TimeoutException)
                    {
                    }
                    Log("[DinoEcosystem] left: " + DeState(client) + "; Save.dat " + (System.IO.File.Exists(save) ? new System.IO.FileInfo(save).Length + " bytes" : "none")
                        + ", uploaded to the portal " + (DeUploads() > uploads));
                    EngineLoop.Pause(false);
                    return true;
                }
                case "quit":
                    Log("[DinoEcosystem] quit");
                    lobby.OnClick_GameEnd();
                    await host.Frames(1);
                    return true;
                default:
                    return await DeWorldStep(host, client, step, arg);
            }
        }

        // Waits until the world is up (its window shown, the ground built and loaded) and prints what it holds; else
        // prints the message the lobby shows.
        static async Task<bool> DeInWorld(HostScript host, DeRoot client, string how)
        {
            var world = client.Scene_DinoWorld;
            try
            {
                await host.Until(() => world.gameObject.activeInHierarchy && world.Window_DinoWorld.gameObject.activeInHierarchy
                    && world.DinoWorld.Background.IsComplete && DeSaveLoadManager.Instance.IsLoaded, 60f);
            }
            catch (System.TimeoutException)
            {
                var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
                Log("[DinoEcosystem] " + how + ": not in the world, " + (box != null && box.IsActive ? "message \"" + box.MessageText.text + "\"" : "no message"));
                return false;
            }
            // A restore (of a player coming back) fades the world out and in again once it is loaded.
            await host.Until(() => !DeSaveLoadManager.Instance.IsLoading, 30f);
            Log("[DinoEcosystem] " + how + ": in the world as " + (NetworkManager.isLogin ? NetworkManager.nickName : DeClientInstance.NetMyUser.LoginID) + ", " + DeState(client));
            return true;
        }

        // What the world holds and a save keeps: the ground's tiles, the units, energy, quests done, tutorials done, level
        // and experience, where the avatar stands.
        static string DeState(DeRoot client)
        {
            var units = DeGameObjectManager.Instance.UpdateObjects.Values.SelectMany(u => u).Select(u => u.Key).OrderBy(k => k);
            var user = DeClientInstance.NetMyUser;
            var at = client.MainAvatar.transform.position;
            return DeTiles(client.Scene_DinoWorld.DinoWorld.Background) + ", units [" + string.Join(" ", units) + "], energy " + DeResourceManager.Instance.Energy
                + ", quests done [" + string.Join(" ", DeQuestManager.Instance.SaveData()?.CompleteQuestKeys ?? new int[0]) + "], tutorials done "
                + DeTutorialManager.Instance.CompleteTutorials.Count + ", level " + user.Level + " exp " + user.CurExp + "/" + user.GoalExp
                + ", avatar at " + at.x.ToString("F1") + "," + at.y.ToString("F1") + "," + at.z.ToString("F1");
        }

        // The tiles of the ground layers by key, and the wasteland's count.
        static string DeTiles(DeBackground background)
        {
            var keys = new System.Collections.Generic.SortedDictionary<string, int>();
            foreach (var tile in background.Setting.MainTileRoot.GetComponentsInChildren<DeFieldTile>())
            {
                string key = tile.DataInfo == null ? "none" : tile.DataInfo.Key.ToString();
                keys[key] = keys.TryGetValue(key, out var n) ? n + 1 : 1;
            }
            return "tiles " + string.Join(" ", keys.Select(k => k.Key + "x" + k.Value)) + ", wasteland " + background.Setting.WastelandTileRoot.transform.childCount;
        }

        static string DeMessage()
        {
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            return box != null && box.IsActive && box.MessageText.text != "" ? box.MessageText.text : null;
        }

        // The saves the portal was sent.
        static int DeUploads()
        {
            var portal = UnityEngine.Object.FindObjectOfType<PortalHost>().Portal;
            lock (portal.Requests) return portal.Requests.Count(r => r.StartsWith("mc/save "));
        }

        // The tiles' prefabs (the ground's grass, water and floor named by the table, the wasteland by the code): a
        // DeFieldTile whose root holds its model (a mesh) and its 2x2x2 collider; the water's collider tells the animals
        // touching it (DeFieldTileCollisionDetected).
        static void DeTilePrefabs()
        {
            foreach (var name in new[] { "GrassTile", "WaterTile", "FloorTile", "WastelandTile" })
            {
                var prefab = Resources.Load<GameObject>("Assets/Data/12. FieldUnits/04. Tiles/" + name + ".prefab");
                if (prefab.GetComponent<DeFieldTile>() != null) continue;
                var tile = prefab.AddComponent<DeFieldTile>();
                tile.Setting.Root = Child<Transform>(tile, "Root").gameObject;
                tile.Setting.ModelRoot = Child<MeshRenderer>(tile.Setting.Root.transform, "Model").gameObject;
                var box = Child<BoxCollider>(tile.Setting.Root.transform, "Collider");
                box.size = Vector3.one * DeBase.TileSize;
                if (name == "WaterTile") box.gameObject.AddComponent<DeFieldTileCollisionDetected>();
            }
        }

        // The school portal NetworkManager talks to: the stand-in (stubs/SchoolPortal) on 127.0.0.1:--portal-port (else a
        // free port), keeping what it is sent in --portal-data (else SchoolPortal in the program's data folder); this
        // machine reaches the portal's site there. It stops with the scene.
        static SchoolPortal.PortalServer DeSchoolPortal(StartOptions options)
        {
            int port = options.PortalPort > 0 ? options.PortalPort : FreePort();
            var portal = new SchoolPortal.PortalServer(port, options.PortalData ?? System.IO.Path.Combine(Application.persistentDataPath, "SchoolPortal"));
            UnityEngine.Networking.UnityWebRequest.SiteAddresses[NetworkManager.GetServerURL()] = portal.Url;
            new GameObject("SchoolPortal").AddComponent<PortalHost>().Portal = portal;
            return portal;
        }

        static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // The popup PopupManager shows (its box, message and cancel button), hidden until a message comes.
        static void DePopupManager(Component root)
        {
            var go = new GameObject("PopupManager");
            go.SetActive(false);
            go.transform.SetParent(root.transform, false);
            var popups = go.AddComponent<PopupManager>();
            var box = Child<RectTransform>(popups, "PopupBox");
            SetSerialized(popups, "popupBox", box.gameObject);
            SetSerialized(popups, "cancelButton", Child<Button>(box, "CancelButton").gameObject);
            SetSerialized(popups, "message", Child<Text>(box, "Message"));
            go.SetActive(true);
        }

        static string DePopup()
        {
            var popups = UnityEngine.Object.FindObjectOfType<PopupManager>();
            var box = popups?.transform.Find("PopupBox");
            return box != null && box.gameObject.activeSelf ? "\"" + box.GetComponentInChildren<Text>(true).text.Replace("\r\n", " ") + "\"" : "none";
        }

        // The Land rule tile: one rule over the eight neighbours around a tile (indices 0-7), as lifting and lowering land
        // look at them.
        static DeFieldRuleTile DeLandRuleTile()
        {
            return new DeFieldRuleTile
            {
                m_TilingRules = new[] { new DeFieldRuleTile.TilingRule { Comment = "Land", InputNeighbors = "0,1,2,3,4,5,6,7", Outputs = new GameObject[0] } },
            };
        }

        // The lobby scene and its window (on the canvas): the login and sign-up popups with their input fields.
        static DeScene_Lobby DeLobbyScene(JSceneManager manager, Canvas canvas)
        {
            var scene = Child<DeScene_Lobby>(manager, "DeScene_Lobby");
            var lobby = Child<DeWindow_Lobby>(canvas, "Window_Lobby");
            lobby.gameObject.SetActive(false);
            var login = Child<RectTransform>(lobby, "Popup_Login");
            var signUp = Child<RectTransform>(lobby, "Popup_SignUp");
            lobby.Setting.PopupRoots = new[] { login.gameObject, signUp.gameObject };
            lobby.Setting.InputUserid = Child<InputField>(lobby, "InputUserid");
            lobby.Setting.InputPassword = Child<InputField>(lobby, "InputPassword");
            var f = lobby.SignUpSetting;
            f.InputUserid = Child<InputField>(signUp, "InputUserid");
            f.InputPassword = Child<InputField>(signUp, "InputPassword");
            f.InputPasswordValid = Child<InputField>(signUp, "InputPasswordValid");
            f.InputName = Child<InputField>(signUp, "InputName");
            f.InputEmail = Child<InputField>(signUp, "InputEmail");
            f.InputSchool = Child<InputField>(signUp, "InputSchool");
            f.InputGrade = Child<InputField>(signUp, "InputGrade");
            f.InputClass = Child<InputField>(signUp, "InputClass");
            scene.Setting.Window_Lobby = lobby;
            return scene;
        }

        // The world scene: its main window (on the canvas; as its prefab would hold it) and the world with its background
        // and the roots the tiles, plants and animals are made under.
        static DeScene_DinoWorld DeWorldScene(JSceneManager manager, Canvas canvas)
        {
            var scene = Child<DeScene_DinoWorld>(manager, "DeScene_DinoWorld");
            scene.gameObject.SetActive(false);
            var windowPrefab = Resources.Load<GameObject>("Assets/Data/15. Gui/Prefabs/" + nameof(DeWindow_DinoWorld) + ".prefab");
            var main = UnityEngine.Object.Instantiate(windowPrefab, canvas.transform).GetComponent<DeWindow_DinoWorld>();
            main.gameObject.SetActive(false);
            scene.Setting.Window_Main = main;

            var world = Child<DeDinoWorld>(scene, "DinoWorld");
            var background = Child<DeBackground>(world, "Background");
            background.Setting.MainTileRoot = Child<Transform>(background, "MainTiles").gameObject;
            background.Setting.WastelandTileRoot = Child<Transform>(background, "WastelandTiles").gameObject;
            background.Setting.PlantRoot = Child<Transform>(background, "Plants").gameObject;
            background.Setting.AnimalRoot = Child<Transform>(background, "Animals").gameObject;
            world.Setting.Background = background;
            scene.Setting.DinoWorld = world;
            return scene;
        }

        // The main avatar (in the world scene): DeAvatar with its player controller, the movement package's Mover, the
        // keyboard input, a rigidbody (kinematic until the world is loaded), a capsule, its model root and its camera.
        static DeAvatar DeMainAvatar(DeScene_DinoWorld scene)
        {
            var go = new GameObject("MainAvatar");
            go.SetActive(false);
            go.transform.SetParent(scene.transform, false);
            go.transform.position = new Vector3(70f, 1f, 70f);
            var body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<Mover>();
            go.AddComponent<DePlayerKeyboardInput>();
            var avatar = go.AddComponent<DeAvatar>();
            var controller = go.AddComponent<DeAvatarPlayerController>();
            controller.MovementSetting.ModelRoot = Child<Transform>(avatar, "ModelRoot");
            var camera = Child<Camera>(avatar, "Camera");
            camera.transform.localPosition = new Vector3(0f, 12f, -12f);
            camera.transform.localRotation = Quaternion.Euler(45f, 0f, 0f);
            go.SetActive(true);
            return avatar;
        }
    }
}
