// Scenes of DinoAdventure: its client (DaRoot) and its field server (DafsServerRoot) (see Scenes.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoAdventure;

namespace Start
{
    public static partial class Scenes
    {
        // DaRoot's scene: the root with its canvas (and the HUD root under it), the scene manager, the quest system, the
        // game instance and the settings: the content server answered in-process (DaVirtualContentServer), the field
        // server virtual too, unless --server-port names a DinoAdventureServer on 127.0.0.1 (then TCP, event sync). Beside
        // them the lobby (also the DinoAdventureLobby scene the battle field returns to) holds JScene_Lobby with the login
        // and lobby windows and the avatar root; the village scene holds the field (a village) with its game mode and
        // start position. Prints the table loaded and the login window once it is open; with --login ID:PASSWORD the
        // player logs in with them and enters the village; with --signup school,grade,class,name,id,password,password2 it
        // signs up instead and creates its avatar (Scenes.DinoAdventureVillage.cs).
        static Component DinoAdventure(StartOptions options)
        {
            // The lobby window (JWindowManager loads it from the game's GuiPath when sign-up opens it) holds the avatar
            // creation window as its child, closed until the lobby window opens it.
            DaJobPrefabs();
            var lobbyMain = DaPrefab<DaWindow_LobbyMain>();
            UnityEngine.Object.DestroyImmediate(lobbyMain.Window_AvatarCreation.gameObject);
            var creation = DaPrefab<DaWindow_AvatarCreation>();
            creation.gameObject.SetActive(false);
            creation.transform.SetParent(lobbyMain.transform, false);
            lobbyMain.Window_AvatarCreation = creation;

            // The settings window's rows: the four user infos, three graphic options, the six learning bars and their texts.
            var setting = DaPrefab<DaWindow_GameSetting>();
            setting.UserInfo.Infos = DaChildren<Text>(setting, "Info", 4);
            setting.GameSetting.GraphicOptions = DaChildren<Toggle>(setting, "GraphicOption", 3);
            setting.Learning.Values1 = DaChildren<Image>(setting, "LearningValue", 6);
            setting.Learning.ValueTexts1 = DaChildren<Text>(setting, "LearningValueText", 6);
            setting.Learning.Values2 = DaChildren<Image>(setting, "CorrectRate", 6);
            setting.Learning.ValueTexts2 = DaChildren<Text>(setting, "CorrectRateText", 6);

            // The store window's rows.
            var store = DaPrefab<DaWindow_Store>();
            store.Buy.ListViewPrefab = Prefab<DaListItem_StoreItem_Buy>().gameObject;
            store.Sell.ListViewPrefab = Prefab<DaListItem_StoreItem_Sell>().gameObject;

            // The mailbox's rows.
            var mailBox = DaPrefab<DaWindow_MailBox>();
            mailBox.ReceiveMailBox.ListViewPrefab = mailBox.SendMailBox.ListViewPrefab = Prefab<DaListItem_Mail>().gameObject;

            // The guild window's rows.
            var guild = DaPrefab<DaWindow_Guild>();
            guild.GuildInfo.ListViewPrefab = Prefab<DaListItem_GuildMember>().gameObject;
            guild.GuildTalk.ListViewPrefab = Prefab<DaListItem_GuildTalk>().gameObject;

            // The friend window's rows.
            var friend = DaPrefab<DaWindow_Friend>();
            friend.MyFriend.ListViewPrefab = Prefab<DaListItem_Friend>().gameObject;
            friend.FriendTalk.ListViewPrefab = Prefab<DaListItem_FriendTalk>().gameObject;
            friend.MakeFriends.ListViewPrefab_Request = Prefab<DaListItem_FriendRequest>().gameObject;
            friend.MakeFriends.ListViewPrefab_Finding = Prefab<DaListItem_FriendRecommand>().gameObject;

            // The inventory window's rows, with each tab's buttons (use; unreinforced, reinforce, unequip; put on, unused,
            // take off).
            var invenItem = Prefab<DaListItem_InvenItem>();
            invenItem.UseTabButtons = DaChildren<Transform>(invenItem, "UseButton", 1).Select(t => t.gameObject).ToArray();
            invenItem.EquipTabButtons = DaChildren<Transform>(invenItem, "EquipButton", 3).Select(t => t.gameObject).ToArray();
            invenItem.CostumeTabButtons = DaChildren<Transform>(invenItem, "CostumeButton", 3).Select(t => t.gameObject).ToArray();
            DaPrefab<DaWindow_Inventory>().StorageItem.ListViewPrefab = invenItem.gameObject;

            // The reinforcement quiz window's four answers.
            var reinforceQuiz = DaPrefab<DaWindow_ItemReinforceQuiz>();
            reinforceQuiz.Setting.Views = DaChildren<Text>(reinforceQuiz, "View", 4);

            var contents = SceneContents.Create();
            contents.Add("DinoAdventureLobby", () => DaLobbySceneObjects().gameObject);
            contents.Add(DaBase.SceneName_Village, () =>
            {
                var village = FieldSceneObjects(DaBase.SceneName_Village);
                village.FieldSetting.Village = true;
                // A portal 3 units ahead of the start point to the battle field.
                var portal = new GameObject("Portal");
                portal.SetActive(false);
                portal.transform.SetParent(village.transform, false);
                portal.transform.localPosition = new Vector3(0, 0, 3);
                portal.AddComponent<BoxCollider>().size = new Vector3(2, 40, 1);
                portal.AddComponent<JFieldZoneTrigger_Portal>().FieldName = DaBattleField;
                portal.SetActive(true);
                // The ranger (NPC 5102), who gives and completes the quest 4103.
                Child<JVillageNpc>(village, "Ranger").NpcID = 5102;
                return village.gameObject;
            });
            contents.Add(DaBattleField, () => FieldSceneObjects(DaBattleField).gameObject);
            var client = CreateRoot<DaRoot>("DaRoot", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                root.HudSetting.HudRoot = Child<RectTransform>(root.ClientSetting.CanvasRoot, "HudRoot");
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
                root.ContentServerSetting.UsingVirtualContentServer = true;
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                root.NetSetting.UsingVirtualFieldServer = options.ServerPort <= 0;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            // The player's game instance, whose data center the lobby asks whether a user is logged in; login gives it
            // to the user.
            CreateRoot<JGameInstance>("GameInstance", null);
            DaLobbySceneObjects();
            var host = Host(async host =>
            {
                DaWindow_LobbyLogin login = null;
                await host.Until(() => (login = JSingleton<JWindowManager>.Instance.FindWindow<DaWindow_LobbyLogin>()) != null, 60f);
                Log("[DinoAdventure] data: " + JGameBase.ProjectName + ", avatars " + string.Join(" ", JGameDataInfoManager.GetDataInfos(eDataInfoType.Avatar).Select(a => a.Key)));
                Log("[DinoAdventure] window " + login.GetType().Name + " opened, saved login \"" + login.LoginSetting.Input_LoginID.text + "\"");
                if (options.SignUp != null) await daSignUp(host, login, options.SignUp);
                else if (options.Login != null)
                {
                    // --login ID:PASSWORD: the player types them into the login window and logs in.
                    var typed = options.Login.Split(':');
                    login.LoginSetting.Input_LoginID.text = typed[0];
                    login.LoginSetting.Input_Password.text = typed.Length > 1 ? typed[1] : "";
                    if (options.Job != null) DaJobBeforeLogin(options.Job);
                    login.OnClick_Login();
                    DaWindow_Village village = null;
                    await host.Until(() => (village = UnityEngine.Object.FindObjectOfType<DaWindow_Village>()) != null, 60f);
                    Log("[DinoAdventure] logged in as " + JNetDataCenter.ClientInstance.NetUser.LoginID + ", window " + village.GetType().Name
                        + " opened in " + JGameNetClient.GameInstance.MyNetScene.UnitySceneName + ", my avatar " + describe(JGameNetClient.MyAvatar));
                    if (options.Job != null) await DaJob(host, options.Job);
                }
                if (options.Watch) await WatchField(host, "DinoAdventure");
                // A player stays until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        // The battle field the village's portal leads to (a field that is no village).
        const string DaBattleField = "DinoAdventureBattleField";

        // The prefab JWindowManager loads for a DinoAdventure window (under the game's GuiPath).
        static T DaPrefab<T>() where T : Component
        {
            return Resources.Load<GameObject>("Assets/Data/30. DinoAdventure/15. Gui/Prefabs/" + typeof(T).Name + ".prefab").GetComponent<T>();
        }

        // count children of a prefab named name0, name1...
        static T[] DaChildren<T>(Component parent, string name, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => Child<T>(parent, name + i)).ToArray();
        }

        // The lobby scene: JScene_Lobby with the login and lobby windows' prefabs and the root the lobby avatar stands on.
        static JScene_Lobby DaLobbySceneObjects()
        {
            var go = new GameObject("DinoAdventureLobby");
            go.SetActive(false);
            var lobby = go.AddComponent<JScene_Lobby>();
            lobby.Setting.WindowLoginPrefab = Prefab<DaWindow_LobbyLogin>().gameObject;
            lobby.Setting.WindowLobbyPrefab = DaPrefab<DaWindow_LobbyMain>().gameObject;
            lobby.Setting.AvatarRoot = Child<Transform>(lobby, "AvatarRoot").gameObject;
            go.SetActive(true);
            return lobby;
        }

        // DafsServerRoot's scene on --port, else the code's FieldServerPort: the field manager (a DafsFieldManager, the
        // root's SceneManager) with the village and battle field templates under FieldPrefabRoot and the FieldRoot the fields are made in;
        // the web content server answered in-process (DafsVirtualContentServer answers Field/New), event sync. Prints a
        // line once it is ready.
        static Component DinoAdventureServer(StartOptions options)
        {
            var prefabRoot = new GameObject("FieldPrefabs");
            var village = new GameObject(DaBase.SceneName_Village);
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>();
            village.transform.SetParent(prefabRoot.transform, false);

            // The battle field the client's village portal leads to (a field that is no village).
            var battleField = new GameObject(DaBattleField);
            battleField.SetActive(false);
            battleField.AddComponent<JInstanceFieldScene>();
            battleField.transform.SetParent(prefabRoot.transform, false);

            var server = CreateRoot<DafsServerRoot>("DafsServerRoot", root =>
            {
                FieldServerSettings(root, options);

                var manager = Child<DafsFieldManager>(root, "FieldManager");
                manager.ServerSetting.FieldPrefabRoot = prefabRoot.transform;
                manager.ServerSetting.FieldRoot = new GameObject("Fields").transform;
                root.Managers.SceneManager = manager;
            });
            Host(async host =>
            {
                await host.Until(() => DafsServerBase.ServerReady, 60f);
                Log("[DinoAdventureServer] ready on port " + server.NetSetting.FieldServerPort + " (project " + JGameBase.ProjectName + ")");
                // It serves its clients until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            return server;
        }
    }
}
