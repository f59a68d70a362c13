// Scenes of MetaCampus: the client (McRoot) and its field server (McfsServerRoot) (see Scenes.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Game.MetaCampus;

namespace Start
{
    public static partial class Scenes
    {
        // MetaCampus's client: McRoot with its canvas and HUD root, the scene manager and the quest system, the content
        // server answered in-process (McVirtualContentServer), the field server virtual unless --server-port names the
        // port of a MetaCampusServer on 127.0.0.1. The client's user is made with its game instance; the lobby scene holds JScene_Lobby (login window McWindow_LobbyLogin,
        // lobby window McWindow_LobbyMain, the avatar root); the village scene (MetaCampusVillage) the field, its game
        // mode and start point. The root wakes, loads MetaCampusTable and the lobby opens the login window (its ID field
        // offers the saved login); the player then logs in (see below) and enters the village.
        static Component MetaCampus(StartOptions options)
        {
            SceneContents.Create().Add(DfBase.SceneName_Village, () =>
            {
                var village = FieldSceneObjects(DfBase.SceneName_Village);
                village.FieldSetting.Village = true;
                return village.gameObject;
            });
            var login = McPrefab<McWindow_LobbyLogin>();
            for (int n = 0; n < login.Subwindows.Length; n++)
                login.Subwindows[n] = Child<Transform>(login, ((McWindow_LobbyLogin.eSubWindow)n).ToString()).gameObject;

            // The lobby window holds the avatar creation window as its child (closed until the lobby window opens it).
            var lobbyMain = McPrefab<McWindow_LobbyMain>();
            UnityEngine.Object.DestroyImmediate(lobbyMain.Window_AvatarCreation.gameObject);
            var creation = Prefab<McWindow_AvatarCreation>();
            creation.gameObject.SetActive(false);
            creation.transform.SetParent(lobbyMain.transform, false);
            lobbyMain.Window_AvatarCreation = creation;

            // The village window's minimap icon (a UI element on the minimap).
            var villageWindow = McPrefab<McWindow_Village>();
            villageWindow.BaseInfo.MinimapIcon = new GameObject("MinimapIcon", typeof(RectTransform));
            villageWindow.BaseInfo.MinimapIcon.transform.SetParent(villageWindow.transform, false);

            var client = CreateRoot<McRoot>("MetaCampus", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
                root.HudSetting.HudRoot = Child<RectTransform>(root.ClientSetting.CanvasRoot, "HudRoot");
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                root.NetSetting.UsingVirtualFieldServer = options.ServerPort <= 0;
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            // The client's user with its game instance (the net data center the lobby asks whether the user is logged in,
            // and that sign-up fills) before any login.
            client.MyUser = client.NewUser((JNetData_User)null);
            CreateRoot<JScene_Lobby>("MetaCampusLobby", scene =>
            {
                scene.Setting.WindowLoginPrefab = login.gameObject;
                scene.Setting.WindowLobbyPrefab = lobbyMain.gameObject;
                scene.Setting.AvatarRoot = new GameObject("AvatarRoot");
            });
            var player = Host(async host =>
            {
                await host.Until(() => JSingleton<JWindowManager>.Instance.FindWindow<McWindow_LobbyLogin>() != null, 10f);
                var window = JSingleton<JWindowManager>.Instance.FindWindow<McWindow_LobbyLogin>();
                Log("[MetaCampus] project " + JGameBase.ProjectName + ", window path " + JWindow_base.GuiPath
                    + ", avatars in the table " + JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar).Count()
                    + ", window " + (window == null ? "none" : window.name + " shown " + window.IsActive));
                if (window == null) return;
                Log("[MetaCampus] saved login offered: \"" + window.LoginSetting.Input_LoginID.text + "\"");

                if (options.Job == "signup") await signUp(host, window);
                else if (options.Job == "create") await createAvatar(host, await signUp(host, window));
                else await logIn(host, window, (options.Login ?? "student1,secret").Split(','));
                if (options.Job == "keys") await rootKeys(host);
                if (options.Watch) await WatchField(host, "MetaCampus");
            });
            // The player stays through the change to the village scene.
            UnityEngine.Object.DontDestroyOnLoad(player.gameObject);
            return client;
        }

        // The player logs in with an empty ID, then with an empty password (each refused with its message), then as
        // --login ID,PASSWORD (else student1,secret) and enters the village.
        static async Task logIn(HostScript host, McWindow_LobbyLogin window, string[] login)
        {
            foreach (var (id, password) in new[] { ("", "secret"), (login[0], ""), (login[0], login[1]) })
            {
                window.LoginSetting.Input_LoginID.text = id;
                window.LoginSetting.Input_Password.text = password;
                Log("[MetaCampus] login \"" + id + "\" password \"" + password + "\"");
                await window.LoginAsync();
                if (id != "" && password != "") break;
                await refused(host);
            }
            await host.Until(() => JSingleton<JWindowManager>.Instance.FindWindow<McWindow_Village>() != null && JGameNetClient.MyAvatar != null, 30f);
            var mine = JGameNetClient.MyAvatar;
            Log("[MetaCampus] entered " + JFieldScene.ClientInstance.Name + " as " + mine.Nickname + " (avatar " + mine.AvatarKey + ") of " + JNetDataCenter.ClientInstance.NetUser.LoginID
                + ", window McWindow_Village shown " + JSingleton<JWindowManager>.Instance.FindWindow<McWindow_Village>().IsActive
                + ", saved login \"" + PlayerPrefs.GetString("LoginUserID", "") + "\"");
        }

        // --job signup: the player opens the sign-up form and signs up with a grade out of 3-6, a class out of 1-100 and
        // passwords that differ (each refused with its message), then rightly: the guards are made and the lobby window
        // opens.
        static async Task<McWindow_LobbyMain> signUp(HostScript host, McWindow_LobbyLogin window)
        {
            window.OnClick_OpenSignupWindow();
            var form = window.SignUpSetting;
            foreach (var (grade, class1, password2) in new[] { ("2", "1", "pw"), ("3", "101", "pw"), ("6", "100", "other"), ("4", "7", "pw") })
            {
                form.School.text = "Campus School";
                form.Grade.text = grade;
                form.Class1.text = class1;
                form.Name.text = "New Student";
                form.LoginID.text = "newstudent";
                form.Password.text = "pw";
                form.Password2.text = password2;
                Log("[MetaCampus] sign up grade " + grade + " class " + class1 + " passwords pw/" + password2);
                window.OnClick_SignUp();
                if (password2 == "pw" && grade == "4") break;
                await refused(host);
            }
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<McWindow_LobbyMain>(), 30f);
            Log("[MetaCampus] signed up " + PlayerPrefs.GetString("LoginUserID", "") + " in school class " + JNetDataCenter.ClientInstance.NetSchoolClass.SchoolClassID
                + ", guards " + string.Join(",", JNetDataCenter.ClientInstance.NetGuardAvatars.Select(g => g.Avatar.AvatarKey))
                + ", window McWindow_LobbyMain shown True");
            return JSingleton<JWindowManager>.Instance.FindWindow<McWindow_LobbyMain>();
        }

        // --job create: after signing up, the lobby window's avatar creation window shows the first avatar (Warrior); the
        // player chooses the second (Girl), names it and creates it, and enters the village with it.
        static async Task createAvatar(HostScript host, McWindow_LobbyMain lobby)
        {
            var creation = lobby.Window_AvatarCreation;
            await host.Until(() => JScene_Lobby.ClientInstance.LobbyAvatar != null, 10f);
            Log("[MetaCampus] creation window shown " + creation.IsActive + ", preview " + JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey);
            creation.OnClick_SelectAvatar(1);
            await host.Until(() => JScene_Lobby.ClientInstance.LobbyAvatar != null && JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey == 22000120, 10f);
            Log("[MetaCampus] preview " + JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey);
            creation.Setting.Name.text = "Newbie";
            creation.OnClick_CreateAvatar();
            await host.Until(() => JSingleton<JWindowManager>.Instance.FindWindow<McWindow_Village>() != null && JGameNetClient.MyAvatar != null, 30f);
            var mine = JGameNetClient.MyAvatar;
            Log("[MetaCampus] entered " + JFieldScene.ClientInstance.Name + " with the new avatar " + JNetDataCenter.ClientInstance.NetMyAvatar.Name + " (avatar " + mine.AvatarKey
                + "), creation window shown " + creation.IsActive);
        }

        // The prefab JWindowManager loads for a MetaCampus window (under the game's GuiPath).
        static T McPrefab<T>() where T : Component
        {
            return Resources.Load<GameObject>("Assets/Data/51. MetaCampus/15. Gui/Prefabs/" + typeof(T).Name + ".prefab").GetComponent<T>();
        }

        // --job keys: in the village the player presses 6 (30 experience) and then 5 (its own death: the message box,
        // whose OK takes it back to the village).
        static async Task rootKeys(HostScript host)
        {
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            long exp = netAvatar.Exp;
            await host.HoldKeys(new[] { KeyCode.Alpha6 }, 2);
            Log("[MetaCampus] key 6: experience " + exp + " -> " + netAvatar.Exp + ", level " + netAvatar.Level);
            var before = JGameNetClient.MyAvatar;
            await host.HoldKeys(new[] { KeyCode.Alpha5 }, 2);
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<JWindow_MessageBox>(), 10f);
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            Log("[MetaCampus] key 5: " + box.MessageText.text);
            box.OnClick_OK();
            await host.Until(() => JGameNetClient.MyAvatar != null && JGameNetClient.MyAvatar != before && JSingleton<JWindowManager>.Instance.IsOpends<McWindow_Village>(), 30f);
            Log("[MetaCampus] back in " + JFieldScene.ClientInstance.Name + " with a new avatar object, window McWindow_Village shown True");
        }

        static async Task refused(HostScript host)
        {
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<JWindow_MessageBox>(), 10f);
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            Log("[MetaCampus] refused: " + box.MessageText.text);
            box.OnClick_OK();
        }

        // MetaCampus's field server: McfsServerRoot on --port (else the code's FieldServerPort), its field manager (an
        // McfsFieldManager, the root's SceneManager) with the field templates under FieldPrefabRoot (MetaCampusVillage, its JInstanceFieldScene)
        // and the FieldRoot the copies are made in; the content server answered in-process (McfsVirtualContentServer).
        static Component MetaCampusServer(StartOptions options)
        {
            var prefabRoot = new GameObject("FieldPrefabs");
            var village = new GameObject(DfBase.SceneName_Village);
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>();
            village.transform.SetParent(prefabRoot.transform, false);

            var server = CreateRoot<McfsServerRoot>("MetaCampusServer", root =>
            {
                FieldServerSettings(root, options);

                var manager = Child<McfsFieldManager>(root, "FieldManager");
                manager.ServerSetting.FieldPrefabRoot = prefabRoot.transform;
                manager.ServerSetting.FieldRoot = new GameObject("Fields").transform;
                root.Managers.SceneManager = manager;
            });
            Host(async host =>
            {
                await host.Until(() => McfsServerBase.ServerReady, 60f);
                Log("[MetaCampusServer] ready on port " + server.NetSetting.FieldServerPort + ", project " + JGameBase.ProjectName
                    + ", avatars in the table " + JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar).Count());
                // It serves its clients until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            return server;
        }
    }
}
