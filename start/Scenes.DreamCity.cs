// Scenes of DreamCity: the client (DcRoot) and its field server (DcfsServerRoot) (see Scenes.cs).
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game;
using Zensator.Game.DreamCity;

namespace Start
{
    public static partial class Scenes
    {
        // The city client: DcRoot with the client's game instance, its asset manager, its scene manager holding the lobby scene (the title/login
        // window, the room list and the room) and the city scene (the main window, camera, city), the canvas; the
        // settings: the content server answered in-process (DcVirtualContentServer), the field server over TCP at
        // 127.0.0.1:--server-port. The lobby opens its title window; with --login "id,password" the player presses to
        // start, types them in and logs in.
        static Component DreamCity(StartOptions options)
        {
            var client = CreateRoot<DcRoot>("DreamCity", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                Child<JGameInstance>(root, "GameInstance");
                root.Manager.AssetManager = DcAssets(root);
                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.GameObject;
                sceneManager.GameObjectSceneSetting.AutoSearch = true;
                root.Managers.SceneManager = sceneManager;
                var canvas = root.ClientSetting.CanvasRoot;
                root.Manager.Scene_Lobby = DcLobbyScene(sceneManager, canvas);
                root.Manager.Scene_SimCity = DcCityScene(sceneManager, canvas);
                sceneManager.GameObjectSceneSetting.StartScene = root.Manager.Scene_Lobby;
            });
            var lobby = client.Manager.Scene_Lobby.Setting.Window_Lobby;
            var host = Host(async host =>
            {
                await host.Until(() => client.AssetManager.Initialized && lobby.gameObject.activeInHierarchy, 30f);
                Log("[DreamCity] title: press to start " + lobby.Setting.PressToStart.activeSelf + ", login page " + lobby.Setting.LoginPage.activeSelf);
                if (options.Login == null) return;
                await DcLogin(host, lobby, options.Login);
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        // Login: press to start, the ID and password typed into the login page, the login button; prints the page shown
        // after it (the character pick on "ok") or the message box's text.
        static async Task DcLogin(HostScript host, DcWindow_Lobby lobby, string login)
        {
            var parts = login.Split(',');
            lobby.OnClickSetLoginPage();
            Log("[DreamCity] login page " + lobby.Setting.LoginPage.activeSelf + ", server " + lobby.Setting.InputServerIp.text);
            lobby.Setting.InputUserid.text = parts[0];
            lobby.Setting.InputPassword.text = parts.Length > 1 ? parts[1] : "";
            lobby.OnClick_Login();
            await host.Until(() => lobby.Setting.SelectPage.activeSelf || UnityEngine.Object.FindObjectOfType<JWindow_MessageBox>() != null, 30f);
            var box = UnityEngine.Object.FindObjectOfType<JWindow_MessageBox>();
            if (lobby.Setting.SelectPage.activeSelf)
                Log("[DreamCity] logged in as " + DcClientInstance.NetMyUser.LoginID + ": character pick shown");
            else
                Log("[DreamCity] login refused: " + (box == null ? "no message" : box.MessageText.text));
        }

        // The asset manager: the tile assets under "Tiles" (one placeholder each of road, housing, business, factory),
        // the plan-tile previews, and the sim characters the code looks up by name.
        static DcAssetManager DcAssets(Component root)
        {
            var assets = Child<DcAssetManager>(root, "AssetManager");
            var tiles = Child<Transform>(assets, "Tiles");
            foreach (var area in new[] { eTileAreaType.Road, eTileAreaType.Housing, eTileAreaType.Business, eTileAreaType.Factory })
            {
                var tile = Child<DcFieldTile>(tiles, area + "_01");
                tile.Setting.TileLayer = eTileLayer.Area;
                tile.Setting.AreaType = area;
                tile.Setting.TileType = area.ToString();
                Child<Transform>(tile, "Model");
            }
            assets.RuleTiles = new DcFieldRuleTile[0];
            for (int i = 0; i < assets.PlanTiles.Length; i++) assets.PlanTiles[i] = Child<Transform>(assets, "PlanTile_" + i).gameObject;
            for (int i = 0; i < assets.RoadPlanTiles.Length; i++) assets.RoadPlanTiles[i] = Child<Transform>(assets, "RoadPlanTile_" + i).gameObject;
            assets.SimCharacterRoot = Child<Transform>(assets, "SimCharacters").gameObject;
            foreach (var name in new[] { "Worker_01", "Worker_02" })
                Child<Animator>(assets.SimCharacterRoot.transform, name);
            return assets;
        }

        // The lobby scene and its windows (on the canvas): the title/login window with its pages, the room list and the room.
        static DcScene_Lobby DcLobbyScene(JSceneManager manager, Canvas canvas)
        {
            var scene = Child<DcScene_Lobby>(manager, "Scene_Lobby");
            var lobby = Child<DcWindow_Lobby>(canvas, "Window_Lobby");
            lobby.gameObject.SetActive(false);
            var s = lobby.Setting;
            s.PopupRoots = new[] { Child<Transform>(lobby, "Popup_Enterance").gameObject };
            s.PressToStart = Child<Transform>(lobby, "PressToStart").gameObject;
            s.LoginPage = Child<Transform>(lobby, "LoginPage").gameObject;
            s.InputUserid = Child<InputField>(s.LoginPage.transform, "InputUserid");
            s.InputPassword = Child<InputField>(s.LoginPage.transform, "InputPassword");
            s.ServerIpRoot = Child<Transform>(lobby, "ServerIp").gameObject;
            s.InputServerIp = Child<InputField>(s.ServerIpRoot.transform, "InputServerIp");
            s.SelectPage = Child<Transform>(lobby, "SelectPage").gameObject;
            s.ChooseCharacterPopup = Child<Transform>(lobby, "ChooseCharacterPopup").gameObject;
            s.SelectCharacter = new DcWindow_Lobby.CharacterSelect[4];
            for (int i = 0; i < 4; i++)
            {
                var pick = Child<Transform>(s.SelectPage.transform, "Character_" + i);
                s.SelectCharacter[i] = new DcWindow_Lobby.CharacterSelect { Select = pick.gameObject, Glow = Child<Transform>(pick, "Glow").gameObject };
            }
            scene.Setting.Window_Lobby = lobby;

            var roomList = Child<DcWindow_RoomList>(canvas, "Window_RoomList");
            roomList.gameObject.SetActive(false);
            roomList.ListItem_RoomRoot = Child<Transform>(roomList, "Rooms");
            roomList.Button_Remove = Child<Transform>(roomList, "Button_Remove").gameObject;
            roomList.Input_RoomName = Child<InputField>(roomList, "Input_RoomName");
            roomList.Dropdown_MapName = Child<Dropdown>(roomList, "Dropdown_MapName");
            scene.Setting.Window_RoomList = roomList;

            var room = Child<DcWindow_Room>(canvas, "Window_Room");
            room.gameObject.SetActive(false);
            room.Listitem_UserRoot = Child<Transform>(room, "Users");
            room.ListItem_RoomRoot = Child<Transform>(room, "Rooms");
            room.ButtonStart = Child<Transform>(room, "ButtonStart").gameObject;
            room.TextRoomName = Child<Text>(room, "TextRoomName");
            room.TextMapName = Child<Text>(room, "TextMapName");
            foreach (var field in new[] { "SingleMode", "MultiMode", "UserImage_Single", "UserImage_Multi", "UI_Left", "Popup_RoomGenerate", "Popup_Warning", "Join", "RoomGenerate", "GameStart" })
                typeof(DcWindow_Room).GetField(field).SetValue(room, Child<Transform>(room, field).gameObject);
            scene.Setting.Window_Room = room;
            return scene;
        }

        // The city scene: its main window (the role pick and goal popups), the camera controller and the city.
        static DcScene_DreamCity DcCityScene(JSceneManager manager, Canvas canvas)
        {
            var scene = Child<DcScene_DreamCity>(manager, "Scene_DreamCity");
            var main = Child<DcWindow_Main>(canvas, "Window_Main");
            main.gameObject.SetActive(false);
            main.Setting.Popup_SimUserType = Child<Transform>(main, "Popup_SimUserType").gameObject;
            main.Setting.Popup_GameTarget = Child<Transform>(main, "Popup_GameTarget").gameObject;
            main.Setting.Popup_SimUserMayorVote = Child<Transform>(main, "Popup_SimUserMayorVote").gameObject;
            main.Setting.Popup_SimUserAnotherJob = Child<Transform>(main, "Popup_SimUserAnotherJob").gameObject;
            scene.Setting.Window_Main = main;
            return scene;
        }

        // The city's field server: DcfsServerRoot on --port (else the code's FieldServerPort) with its asset manager,
        // room manager, user root and city prefab; the content server answered in-process (DcfsVirtualContentServer).
        // Prints a line once it is ready and serves until stopped.
        static Component DreamCityServer(StartOptions options)
        {
            var server = CreateRoot<DcfsServerRoot>("DreamCityServer", root =>
            {
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.ContentServerSetting.UsingVirtualContentServer = true;
                if (options.Port > 0) root.NetSetting.FieldServerPort = options.Port;
                root.Manager.AssetManager = DcAssets(root);
                root.Manager.GameRoomManager = Child<DcfsGameRoomManager>(root, "GameRoomManager");
                root.Manager.UserRoot = Child<Transform>(root, "Users");
                var city = new GameObject("DreamCity");
                city.SetActive(false);
                city.AddComponent<DcDreamCity>();
                root.Manager.DreamCityPrefab = city;
            });
            Host(async host =>
            {
                await host.Until(() => DcfsNetDataCenter.ServerReady && server.AssetManager.Initialized, 60f);
                Log("[DreamCityServer] ready on port " + server.NetSetting.FieldServerPort);
                await new TaskCompletionSource<bool>().Task;
            });
            return server;
        }
    }
}
