// Scenes of the game DreamFantasia: its client (DfRoot) and its field server (DffsServerRoot) (see Scenes.cs).
using System;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Game.DreamFantasia;

namespace Start
{
    public static partial class Scenes
    {
        // DfRoot's scene: the canvas with its HUD manager, the quest system, the scene manager, the game
        // instance (the net data the lobby reads), the lobby, and the settings: the web content server answered in-process (DfVirtualContentServer), the field server
        // virtual too unless --server-port names a DreamFantasiaServer on 127.0.0.1. The lobby (JScene_Lobby) holds the
        // login and lobby window prefabs and the avatar root; the village's Unity scene holds the field (a village), its
        // game mode and start position. With --login id:password the player types them into the login window and logs in; with
        // --signup school,grade,class,name,id,password,password2 it signs up instead and creates its avatar (named as its
        // id) in the creation window the lobby window opens.
        static Component DreamFantasia(StartOptions options)
        {
            var contents = SceneContents.Create();
            contents.Add(DfBase.SceneName_Village, () =>
            {
                var village = FieldSceneObjects(DfBase.SceneName_Village);
                village.FieldSetting.Village = true;
                return village.gameObject;
            });

            var client = CreateRoot<DfRoot>("DfRoot", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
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
            new GameObject("GameInstance").AddComponent<JGameInstance>();
            DfLobbySceneObjects();
            var host = Host(async host =>
            {
                await host.Until(() => JScene_Lobby.ClientInstance != null && JSingleton<JWindowManager>.Instance.IsOpends<DfWindow_LobbyLogin>(), 60f);
                var login = JSingleton<JWindowManager>.Instance.FindWindow<DfWindow_LobbyLogin>();
                Log("[DreamFantasia] window open: " + login.GetType().Name + " (saved id \"" + login.LoginSetting.Input_LoginID.text + "\")");
                if (options.SignUp != null)
                {
                    await dfSignUpAndCreateAvatar(host, login, options.SignUp);
                    return;
                }
                if (options.Login == null) return;

                var idPassword = options.Login.Split(':', 2);
                login.LoginSetting.Input_LoginID.text = idPassword[0];
                login.LoginSetting.Input_Password.text = idPassword.Length > 1 ? idPassword[1] : "";
                await login.LoginAsync();
                if (JNetDataCenter.ClientInstance.NetUser == null) return;
                Log("[DreamFantasia] logged in: " + JNetDataCenter.ClientInstance.NetUser.LoginID);

                await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<DfWindow_Village>(), 60f);
                var mine = JGameNetClient.MyAvatar;
                Log("[DreamFantasia] village: " + JGameNetClient.GameInstance.MyNetScene.Name + ", my avatar " + describe(mine));
                if (options.Watch) await WatchField(host, "DreamFantasia");
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        static async Task dfSignUpAndCreateAvatar(HostScript host, DfWindow_LobbyLogin login, string signUp)
        {
            var fields = signUp.Split(',');
            var form = login.SignUpSetting;
            var inputs = new[] { form.School, form.Grade, form.Class1, form.Name, form.LoginID, form.Password, form.Password2 };
            for (int i = 0; i < inputs.Length; i++) inputs[i].text = i < fields.Length ? fields[i] : "";
            login.OnClick_OpenSignupWindow();
            login.OnClick_SignUp();

            var windows = JSingleton<JWindowManager>.Instance;
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>() || windows.IsOpends<DfWindow_AvatarCreation>(), 60f);
            if (!windows.IsOpends<DfWindow_AvatarCreation>()) return;
            Log("[DreamFantasia] signed up: " + JNetDataCenter.ClientInstance.NetUser.LoginID + ", guards " + JNetDataCenter.ClientInstance.NetGuardAvatars.Count);

            var creation = windows.FindWindow<DfWindow_AvatarCreation>();
            // The player picks the first avatar (Elvin) and waits for its preview.
            creation.OnClick_SelectAvatar(0);
            await host.Until(() => !creation.Setting.LoadingRoot.activeSelf, 60f);
            Log("[DreamFantasia] avatar creation: preview " + JScene_Lobby.ClientInstance.LobbyAvatar?.AvatarKey);
            creation.Setting.Name.text = fields[4];
            creation.OnClick_CreateAvatar();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>() || windows.IsOpends<DfWindow_Village>(), 60f);
            if (!windows.IsOpends<DfWindow_Village>()) return;
            Log("[DreamFantasia] village: " + JGameNetClient.GameInstance.MyNetScene.Name + ", my avatar " + describe(JGameNetClient.MyAvatar));
        }

        // DfRoot's lobby: JScene_Lobby with the login and lobby windows it opens and the avatar root.
        static JScene_Lobby DfLobbySceneObjects()
        {
            var go = new GameObject("Lobby");
            go.SetActive(false);
            var lobby = go.AddComponent<JScene_Lobby>();
            lobby.Setting.WindowLoginPrefab = Prefab<DfWindow_LobbyLogin>().gameObject;
            // The lobby window's prefab (where JWindowManager loads it, under the root's GuiPath) holds the avatar creation
            // window as a child.
            var lobbyMain = Resources.Load<GameObject>(JWindow_base.GuiPath.TrimEnd('/') + "/" + nameof(DfWindow_LobbyMain) + ".prefab").GetComponent<DfWindow_LobbyMain>();
            var creation = lobbyMain.Window_AvatarCreation;
            if (creation.Setting.LoadingRoot == null)
            {
                // Its settings are the objects of the creation window's own prefab, moved under it.
                creation.Setting = Prefab<DfWindow_AvatarCreation>().Setting;
                var st = creation.Setting;
                foreach (var part in new Component[] { st.Contents.transform, st.Name, st.CreateButton, st.GuiTouchRotator, st.LoadingRoot.transform, st.LoadingIcon, st.LoadingText })
                    part.transform.SetParent(creation.transform, false);
            }
            lobby.Setting.WindowLobbyPrefab = lobbyMain.gameObject;
            lobby.Setting.AvatarRoot = new GameObject("AvatarRoot");
            lobby.Setting.AvatarRoot.transform.SetParent(go.transform, false);
            go.SetActive(true);
            return lobby;
        }

        // DffsServerRoot's scene: the field manager (a DffsFieldManager, the root's SceneManager) with the field prefabs
        // under its FieldPrefabRoot (one disabled child a field, named like its Unity scene: DreamFantasiaVillage) and
        // the FieldRoot the fields are made in; and the settings: the web content server answered in-process
        // (DffsVirtualContentServer answers Field/New), event sync (as its clients), the TCP port (--port, else the
        // code's FieldServerPort). Prints a line once it is ready and serves until stopped.
        static Component DreamFantasiaServer(StartOptions options)
        {
            var prefabRoot = new GameObject("FieldPrefabs");
            var village = new GameObject(DfBase.SceneName_Village);
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>().FieldSetting.Village = true;
            village.transform.SetParent(prefabRoot.transform, false);

            var server = CreateRoot<DffsServerRoot>("DffsServerRoot", root =>
            {
                FieldServerSettings(root, options);

                var manager = Child<DffsFieldManager>(root, "FieldManager");
                manager.ServerSetting.FieldPrefabRoot = prefabRoot.transform;
                manager.ServerSetting.FieldRoot = new GameObject("Fields").transform;
                root.Managers.SceneManager = manager;
            });
            Host(async host =>
            {
                await host.Until(() => DffsServerBase.ServerReady, 60f);
                Log("[DreamFantasiaServer] ready on port " + server.NetSetting.FieldServerPort + " (project " + JGameBase.ProjectName + ")");
                await new TaskCompletionSource<bool>().Task;
            });
            return server;
        }
    }
}
