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
        // system; the content server answered in-process (DeVirtualContentServer). Prints the table loaded and the lobby
        // window once it is open.
        static Component DinoEcosystem(StartOptions options)
        {
            DeWorldPrefabs();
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
                sceneManager.GameObjectSceneSetting.StartScene = s.Scene_Lobby;
            });
            var host = Host(async host =>
            {
                var lobby = client.Scene_Lobby.Setting.Window_Lobby;
                await host.Until(() => lobby.gameObject.activeInHierarchy, 30f);
                Log("[DinoEcosystem] data: " + JGameBase.ProjectName + ", field objects " + string.Join(" ", JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar).Select(a => a.Key)));
                Log("[DinoEcosystem] window " + lobby.GetType().Name + " opened");
                foreach (var step in options.Steps)
                {
                    var words = step.Split(' ', 2);
                    if (!await DeWorldStep(host, client, words[0], words.Length > 1 ? words[1] : "")) break;
                }
                // A player stays until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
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
