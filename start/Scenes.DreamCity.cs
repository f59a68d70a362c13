// Scenes of DreamCity: the client (DcRoot) and its field server (DcfsServerRoot) (see Scenes.cs).
using System;
using System.Linq;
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
        // The city client: DcRoot with the client's game instance, the input system (mouse as touches), its asset manager, its scene manager holding the lobby scene (the title/login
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
                Child<UnityEngine.EventSystems.EventSystem>(root, "EventSystem");
                Child<JInputSystem>(root, "InputSystem");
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
                foreach (var step in options.Steps)
                {
                    var words = step.Split(' ', 2);
                    if (!await DcStep(host, client, words[0], words.Length > 1 ? words[1] : "")) break;
                }
                // A player stays in the game until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        // One step of the player (--step "login id,password", "address ip", "pick N", "admin", "make name,map",
        // "remove name", "join name", "users N", "start", "city", "role N", "plan areaType,x,y", "cancel", "plans",
        // "construct", "staff x,y", "workers", "built", "view", "pan dx,dy", "zoom wheel,frames", "leave", "lobby", "end",
        // "wait seconds"): works the windows as a player would and prints what they show.
        // False when the step did not get where it should (the next steps are skipped).
        static async Task<bool> DcStep(HostScript host, DcRoot client, string step, string arg)
        {
            var lobbyScene = client.Scene_Lobby.Setting;
            var lobby = lobbyScene.Window_Lobby;
            var roomList = lobbyScene.Window_RoomList;
            var room = lobbyScene.Window_Room;
            switch (step)
            {
                case "login":
                    return await DcLogin(host, lobby, arg);
                case "address":
                {
                    // The title's F12: the server address box shows (with the address saved last); the address typed into it.
                    lobby.OnClickSetLoginPage();
                    Input.SetKey(KeyCode.F12, true);
                    await host.Frames(1);
                    Input.SetKey(KeyCode.F12, false);
                    await host.Frames(1);
                    Log("[DreamCity] address box shown " + lobby.Setting.ServerIpRoot.activeSelf + ": " + lobby.Setting.InputServerIp.text);
                    lobby.Setting.InputServerIp.text = arg;
                    return lobby.Setting.ServerIpRoot.activeSelf;
                }
                case "pick":
                    lobby.OnClickSelectCharacter(int.Parse(arg));
                    lobby.OnClick_Check();
                    Log("[DreamCity] picked character " + lobby.usercharater + ": room window " + room.gameObject.activeSelf + ", saved user " + PlayerPrefs.GetString("UserId", "") + " server " + PlayerPrefs.GetString("ServerIP", ""));
                    return room.gameObject.activeSelf;
                case "admin":
                    DcClientInstance.UserAuthority = eNetClientAuthority.Admin;
                    return true;
                case "make":
                {
                    // The room list window: the room's name typed in, its map picked from the drop-down.
                    var parts = arg.Split(',');
                    roomList.gameObject.SetActive(true);
                    Log("[DreamCity] room list: remove button shown " + roomList.Button_Remove.activeSelf);
                    roomList.Input_RoomName.text = parts[0];
                    roomList.Dropdown_MapName.value = roomList.Dropdown_MapName.options.FindIndex(o => o.text == parts[1]);
                    roomList.OnClick_MakeRoom();
                    bool made = await DcUntil(host, () => DcRoomItem(roomList.ListItem_RoomRoot, parts[0]) != null);
                    Log("[DreamCity] made " + arg + ": rooms " + DcRooms());
                    return made;
                }
                case "remove":
                {
                    roomList.gameObject.SetActive(true);
                    var item = DcRoomItem(roomList.ListItem_RoomRoot, arg);
                    if (item == null) return false;
                    item.OnClick();
                    roomList.OnClick_RemoveRoom();
                    bool removed = await DcUntil(host, () => DcRoomItem(roomList.ListItem_RoomRoot, arg) == null);
                    Log("[DreamCity] removed " + arg + ": " + removed + ", rooms " + DcRooms());
                    return removed;
                }
                case "join":
                {
                    // The room window's list (refreshed until the room is in it): the room clicked, then join (a refusal's message printed).
                    roomList.gameObject.SetActive(false);
                    room.gameObject.SetActive(true);
                    DcListItem_Room item = null;
                    for (int i = 0; i < 20 && (item = DcRoomItem(room.ListItem_RoomRoot, arg)) == null; i++)
                    {
                        room.OnClick_RefreshRoomList();
                        await host.Frames(30);
                    }
                    if (item == null) return false;
                    item.OnClick();
                    room.OnClick_JoinRoom();
                    await DcUntil(host, () => room.GameReady || UnityEngine.Object.FindObjectOfType<JWindow_MessageBox>() != null);
                    var box = UnityEngine.Object.FindObjectOfType<JWindow_MessageBox>();
                    Log("[DreamCity] joined " + arg + ": " + room.GameReady + ", start button shown " + room.GameStart.activeSelf + (box == null ? "" : ", refused: " + box.MessageText.text));
                    return room.GameReady;
                }
                case "users":
                {
                    // The room's users, refreshed until there are that many.
                    int count = int.Parse(arg);
                    for (int i = 0; i < 40 && room.Listitem_UserRoot.childCount != count; i++)
                    {
                        room.OnClick_RefreshUserList();
                        await host.Frames(30);
                    }
                    var names = new System.Collections.Generic.List<string>();
                    for (int i = 0; i < room.Listitem_UserRoot.childCount; i++)
                        names.Add(room.Listitem_UserRoot.GetChild(i).GetComponent<DcListItem_RoomUser>().Title.text);
                    Log("[DreamCity] room " + DcClientInstance.NetMyGameRoom.RoomName + " users: " + string.Join(", ", names));
                    return names.Count == count;
                }
                case "start":
                    room.OnClick_StartGame();
                    return await DcInCity(host, client);
                case "city":
                    return await DcInCity(host, client);
                case "role":
                {
                    // The main window's role pick (eSimUserType: 1 mayor, 2 construction, 3 fire department, 4 welfare,
                    // 5 observer), answered by the server before the sim user is made.
                    var main = client.Scene_SimCity.Setting.Window_Main;
                    var city = client.Scene_SimCity.DreamCity;
                    main.OnClick_SimUserType(int.Parse(arg));
                    bool made = await DcUntil(host, () => city.SimUser != null);
                    Log("[DreamCity] role " + (eSimUserType)int.Parse(arg) + ": sim user " + (made ? city.SimUser.GetType().Name : "none")
                        + ", role pick " + main.Setting.Popup_SimUserType.activeSelf + ", goal popup " + main.Setting.Popup_GameTarget.activeSelf);
                    return made;
                }
                case "plan":
                {
                    // The mayor's window: a road or a building zone (eTileAreaType number) picked, then the tile (x,y) pressed
                    // and let go on the ground; the plan is confirmed and sent.
                    var v = arg.Split(',').Select(int.Parse).ToArray();
                    var mayor = await DcMayorWindow(host);
                    if (mayor == null) return false;
                    if (v[0] == (int)eTileAreaType.Road) mayor.OnClick_TestRoad();
                    else mayor.OnClick_Building(v[0]);
                    var camera = client.Scene_SimCity.CameraController.UnityCamera;
                    Vector3 screen = camera.WorldToScreenPoint(DcBase.ToWorldPosition(new Vector2Int(v[1], v[2])));
                    await host.Touch(new[] { new Vector2(screen.x, screen.y), new Vector2(screen.x, screen.y) });
                    await host.Frames(30);
                    Log("[DreamCity] planned " + (eTileAreaType)v[0] + " at " + v[1] + "," + v[2] + ": " + DcPlans(client));
                    return true;
                }
                case "cancel":
                {
                    // The mayor's cancel: the building plan made last is deleted.
                    var mayor = await DcMayorWindow(host);
                    if (mayor == null) return false;
                    mayor.OnClick_Cancle();
                    await host.Frames(2);
                    Log("[DreamCity] cancelled: " + DcPlans(client));
                    return true;
                }
                case "construct":
                {
                    // The construction window's "construct all": every planned tile is built (on every client).
                    DcWindow_SimUserConstruction construction = null;
                    await DcUntil(host, () => (construction = JSingleton<JWindowManager>.Instance.FindWindow<DcWindow_SimUserConstruction>()) != null);
                    if (construction == null) return false;
                    construction.OnClick_ConstructAll();
                    await host.Frames(30);
                    Log("[DreamCity] constructed: " + DcBuilt(client));
                    return true;
                }
                case "staff":
                {
                    // The construction window's staffing mode, then the plan tile (x,y) clicked: a worker is sent to its
                    // plan (the server makes it and tells every client).
                    var v = arg.Split(',').Select(int.Parse).ToArray();
                    DcWindow_SimUserConstruction construction = null;
                    await DcUntil(host, () => (construction = JSingleton<JWindowManager>.Instance.FindWindow<DcWindow_SimUserConstruction>()) != null);
                    if (construction == null) return false;
                    construction.OnClick_Staffing();
                    var camera = client.Scene_SimCity.CameraController.UnityCamera;
                    Vector3 screen = camera.WorldToScreenPoint(DcBase.ToWorldPosition(new Vector2Int(v[0], v[1])) + new Vector3(DcBase.TileSize / 2, 0, DcBase.TileSize / 2));
                    await host.Touch(new[] { new Vector2(screen.x, screen.y) });
                    return await DcWorkers(host, client);
                }
                case "workers":
                    // Waits for a worker (made by another client's staffing) and prints where it is.
                    return await DcWorkers(host, client);
                case "built":
                    Log("[DreamCity] built: " + DcBuilt(client));
                    return true;
                case "view":
                {
                    // What the city shows: each built road's model (picked by its neighbours) and turn, the cars on the
                    // roads (where they are now and a second later), the trees, rocks and billboards placed.
                    var city = client.Scene_SimCity.DreamCity;
                    var roads = city.Background.GetFieldTileLayer(eTileLayer.Area).GetComponentsInChildren<DcFieldTile>()
                        .Where(t => t.AreaType == eTileAreaType.Road).OrderBy(t => t.TilePosition.x).ThenBy(t => t.TilePosition.y)
                        .Select(t => t.TilePosition + " " + t.transform.GetChild(t.transform.childCount - 1).name.Replace("(Clone)", "") + " " + Mathf.RoundToInt(t.transform.GetChild(t.transform.childCount - 1).localEulerAngles.y));
                    Log("[DreamCity] roads: " + string.Join(", ", roads));
                    var cars = city.GetComponentsInChildren<DcCarMove>();
                    var before = cars.Select(c => c.transform.position).ToArray();
                    await host.Frames(60);
                    Log("[DreamCity] cars: " + string.Join(", ", cars.Select((c, i) => before[i] + " -> " + c.transform.position)));
                    var placed = client.Scene_SimCity.GetComponentInChildren<DcPlanEnvironment>().transform;
                    var names = Enumerable.Range(0, placed.childCount).Select(i => placed.GetChild(i)).Where(t => t.name != "Sets").ToArray();
                    bool inside = names.All(t => t.position.x >= 0 && t.position.x < 1000 && t.position.z >= 0 && t.position.z < 1000);
                    Log("[DreamCity] placed: trees " + names.Count(t => t.name.StartsWith("Tree_")) + ", rocks " + names.Count(t => t.name.StartsWith("Rock_"))
                        + ", billboards " + names.Count(t => t.name.StartsWith("Billboard")) + ", all on the ground " + inside);
                    return true;
                }
                case "pan":
                {
                    // A right-button drag by (dx,dy) pixels, 10 pixels a frame: the camera moves over the ground.
                    var v = arg.Split(',').Select(float.Parse).ToArray();
                    var eye = client.Scene_SimCity.CameraController.UnityCamera.transform;
                    var from = eye.position;
                    var at = new Vector2(Screen.width / 2, Screen.height / 2);
                    Input.SetMousePosition(at);
                    await host.Frames(2);
                    Input.SetMouseButton(1, true);
                    await host.Frames(2);
                    int steps = (int)Math.Ceiling(Math.Max(Math.Abs(v[0]), Math.Abs(v[1])) / 10);
                    for (int i = 1; i <= steps; i++)
                    {
                        Input.SetMousePosition(at + new Vector2(v[0], v[1]) * i / steps);
                        await host.Frames(1);
                    }
                    Input.SetMouseButton(1, false);
                    await host.Frames(2);
                    Log("[DreamCity] panned " + arg + ": camera " + from + " -> " + eye.position);
                    return true;
                }
                case "zoom":
                {
                    // The mouse wheel turned (up > 0) for some frames: the camera's orthographic size follows.
                    var v = arg.Split(',').Select(float.Parse).ToArray();
                    var eye = client.Scene_SimCity.CameraController.UnityCamera;
                    float from = eye.orthographicSize;
                    Input.SetMouseScrollDelta(new Vector2(0, v[0]));
                    await host.Frames((int)v[1]);
                    Input.SetMouseScrollDelta(Vector2.zero);
                    await host.Frames(1);
                    Log("[DreamCity] zoomed " + arg + ": size " + from + " -> " + eye.orthographicSize);
                    return true;
                }
                case "leave":
                {
                    // The room window's leave: the room list shows again.
                    var name = DcClientInstance.NetMyGameRoom.RoomName;
                    room.OnClick_LeaveRoom();
                    bool left = await DcUntil(host, () => roomList.gameObject.activeSelf && !room.gameObject.activeSelf);
                    Log("[DreamCity] left " + name + ": room list " + roomList.gameObject.activeSelf + ", room window " + room.gameObject.activeSelf);
                    return left;
                }
                case "lobby":
                {
                    // The main window's lobby button: back to the lobby scene and its title window.
                    var main = client.Scene_SimCity.Setting.Window_Main;
                    main.OnClick_Lobby();
                    bool back = await DcUntil(host, () => JScene.ClientInstance == client.Scene_Lobby && lobby.gameObject.activeInHierarchy);
                    Log("[DreamCity] back in the lobby: " + back + ", title window " + lobby.gameObject.activeInHierarchy + ", main window " + main.gameObject.activeInHierarchy + ", city " + client.Scene_SimCity.gameObject.activeInHierarchy);
                    return back;
                }
                case "end":
                    // Ends the room's city for everyone (DcNetClient.ForceEndDreamCity: no window calls it).
                    DcNetClient.ForceEndDreamCity();
                    return true;
                case "plans":
                    await host.Frames(30);
                    Log("[DreamCity] plans: " + DcPlans(client));
                    return true;
                case "wait":
                    // Stays a while (seconds) for what the others do.
                    await host.Frames((int)(float.Parse(arg) * 60));
                    return true;
            }
            Log("[DreamCity] unknown step " + step);
            return false;
        }

        // Waits for the city scene (each client of the room enters it when the server starts the city).
        static async Task<bool> DcInCity(HostScript host, DcRoot client)
        {
            var city = client.Scene_SimCity;
            bool entered = await DcUntil(host, () => city.gameObject.activeInHierarchy && JScene.ClientInstance == city, 30f);
            Log("[DreamCity] in the city: " + entered + ", main window " + city.Setting.Window_Main.gameObject.activeSelf
                + ", role pick " + city.Setting.Window_Main.Setting.Popup_SimUserType.activeSelf + ", lobby window " + client.Scene_Lobby.Setting.Window_Lobby.gameObject.activeSelf);
            return entered;
        }

        static async Task<bool> DcUntil(HostScript host, Func<bool> done, float seconds = 10f)
        {
            float end = Time.time + seconds;
            while (!done() && Time.time < end) await host.Frames(1);
            return done();
        }

        static async Task<DcWindow_SimUserMayor> DcMayorWindow(HostScript host)
        {
            DcWindow_SimUserMayor mayor = null;
            await DcUntil(host, () => (mayor = JSingleton<JWindowManager>.Instance.FindWindow<DcWindow_SimUserMayor>()) != null);
            Log("[DreamCity] mayor window " + (mayor == null ? "missing" : "shown " + mayor.gameObject.activeInHierarchy));
            return mayor;
        }

        // The city's workers: each one's type, net role, tile and the tile of its plan it walks to.
        static async Task<bool> DcWorkers(HostScript host, DcRoot client)
        {
            var units = client.Scene_SimCity.DreamCity.FieldUnitManager;
            bool seen = await DcUntil(host, () => units.GetComponentsInChildren<DcSimCharacter>().Length > 0);
            var workers = units.GetComponentsInChildren<DcSimCharacter>().Select(w => ((DcNetData_SimCharacter)w.NetData).SimCharterType + " " + w.NetRole + " at " + DcBase.ToTilePosition(w.Position));
            Log("[DreamCity] workers: " + string.Join(", ", workers));
            return seen;
        }

        static string DcBuilt(DcRoot client)
        {
            var city = client.Scene_SimCity.DreamCity;
            var area = city.Background.GetFieldTileLayer(eTileLayer.Area);
            var tiles = area.GetComponentsInChildren<DcFieldTile>().Select(t => t.AreaType + " " + t.TilePosition);
            var cars = city.GetComponentsInChildren<DcCarMove>().Length;
            var workers = city.FieldUnitManager.GetComponentsInChildren<DcSimCharacter>().Length;
            return string.Join(", ", tiles) + "; cars " + cars + "; plans " + DcPlans(client) + "; workers " + workers;
        }

        static string DcPlans(DcRoot client)
        {
            var root = client.Scene_SimCity.DreamCity.Background.transform.Find("PlanTileRoot");
            var groups = new System.Collections.Generic.List<string>();
            for (int i = 0; root != null && i < root.childCount; i++)
            {
                var group = root.GetChild(i).GetComponent<DcPlanTileGroup>();
                if (group != null) groups.Add(group.TileAreaType + " " + group.StartTilePosition + "-" + group.EndTilePosition);
            }
            return groups.Count + " groups " + string.Join(", ", groups);
        }

        static DcListItem_Room DcRoomItem(Transform list, string name)
        {
            for (int i = 0; i < list.childCount; i++)
            {
                var item = list.GetChild(i).GetComponent<DcListItem_Room>();
                if (item != null && item.NetData.RoomName == name) return item;
            }
            return null;
        }

        static string DcRooms() => string.Join(", ", DcClientInstance.NetRooms.Select(r => r.RoomName + "(" + r.MapName + ", " + r.Users.Count + " users)"));

        // Login: press to start, the ID and password typed into the login page, the login button; prints the page shown
        // after it (the character pick on "ok") or the message box's text.
        static async Task<bool> DcLogin(HostScript host, DcWindow_Lobby lobby, string login)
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
            return lobby.Setting.SelectPage.activeSelf;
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
                // The road's type is the one the mayor's road plan names ("Road1"), that of its rule tile.
                tile.Setting.TileType = area == eTileAreaType.Road ? "Road1" : area.ToString();
                Child<Transform>(tile, "Model");
            }
            // The road's rule tile: its models (kept under an inactive holder) picked by the road neighbours (1 up,
            // 3 left, 4 right, 6 down), each rule turned as needed; a road with no road beside it keeps the base model.
            var models = Child<Transform>(assets, "RoadModels");
            models.gameObject.SetActive(false);
            GameObject Model(string name) => Child<Transform>(models, name).gameObject;
            DcFieldRuleTile.TilingRule Rule(string model, string neighbours) => new DcFieldRuleTile.TilingRule
                { Comment = model, Output = Model(model), InputNeighbors = neighbours, m_RuleTransform = DcFieldRuleTile.Transform.Rotated };
            assets.RuleTiles = new[]
            {
                new DcFieldRuleTile
                {
                    TileType = "Road1",
                    BaseModel = Model("Road_Single"),
                    m_TilingRules = new[] { Rule("Road_Cross", "1,3,4,6"), Rule("Road_T", "3,4,6"), Rule("Road_Corner", "1,3"), Rule("Road_Straight", "3,4"), Rule("Road_End", "4") },
                },
            };
            // Plan-tile previews (kept inactive), each with a collider over its tile for picking.
            for (int i = 0; i < assets.PlanTiles.Length; i++) assets.PlanTiles[i] = DcPlanTilePrefab(assets, "PlanTile_" + i);
            for (int i = 0; i < assets.RoadPlanTiles.Length; i++) assets.RoadPlanTiles[i] = DcPlanTilePrefab(assets, "RoadPlanTile_" + i);
            assets.SimCharacterRoot = Child<Transform>(assets, "SimCharacters").gameObject;
            foreach (var name in new[] { "Worker_01", "Worker_02" })
                Child<Animator>(assets.SimCharacterRoot.transform, name).gameObject.SetActive(false);
            return assets;
        }

        static GameObject DcPlanTilePrefab(Component assets, string name)
        {
            var collider = Child<BoxCollider>(assets, name);
            collider.center = new Vector3(DcBase.TileSize / 2, 0, DcBase.TileSize / 2);
            collider.size = new Vector3(DcBase.TileSize, 1, DcBase.TileSize);
            collider.gameObject.SetActive(false);
            return collider.gameObject;
        }

        // The lobby scene (named after its class, as the scene manager finds scenes by it) and its windows (on the canvas): the title/login window with its pages, the room list and the room.
        static DcScene_Lobby DcLobbyScene(JSceneManager manager, Canvas canvas)
        {
            var scene = Child<DcScene_Lobby>(manager, "DcScene_Lobby");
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
            roomList.Dropdown_MapName.options.Add(new Dropdown.OptionData { text = "Default" });
            roomList.Dropdown_MapName.options.Add(new Dropdown.OptionData { text = "Island" });
            roomList.ListItem_RoomPrefab = DcListItemPrefab<DcListItem_Room>("ListItem_Room");
            scene.Setting.Window_RoomList = roomList;

            var room = Child<DcWindow_Room>(canvas, "Window_Room");
            room.gameObject.SetActive(false);
            room.Listitem_UserRoot = Child<Transform>(room, "Users");
            room.ListItem_UserPrefab = DcListItemPrefab<DcListItem_RoomUser>("ListItem_RoomUser");
            room.ListItem_RoomPrefab = roomList.ListItem_RoomPrefab;
            room.ListItem_RoomRoot = Child<Transform>(room, "Rooms");
            room.ButtonStart = Child<Transform>(room, "ButtonStart").gameObject;
            room.TextRoomName = Child<Text>(room, "TextRoomName");
            room.TextMapName = Child<Text>(room, "TextMapName");
            foreach (var field in new[] { "SingleMode", "MultiMode", "UserImage_Single", "UserImage_Multi", "UI_Left", "Popup_RoomGenerate", "Popup_Warning", "Join", "RoomGenerate", "GameStart" })
                typeof(DcWindow_Room).GetField(field).SetValue(room, Child<Transform>(room, field).gameObject);
            scene.Setting.Window_Room = room;
            return scene;
        }

        // A list item's prefab: its title and its selection mark.
        static GameObject DcListItemPrefab<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var item = go.AddComponent<T>();
            var title = Child<Text>(item, "Title");
            var mark = Child<Transform>(item, "SelectedMark").gameObject;
            typeof(T).GetField("Title").SetValue(item, title);
            typeof(T).GetField("SelectedMark").SetValue(item, mark);
            return go;
        }

        // The city scene: its main window (the role pick and goal popups), the camera controller and the city.
        static DcScene_DreamCity DcCityScene(JSceneManager manager, Canvas canvas)
        {
            var scene = Child<DcScene_DreamCity>(manager, "DcScene_DreamCity");
            var main = Child<DcWindow_Main>(canvas, "Window_Main");
            main.gameObject.SetActive(false);
            main.Setting.Popup_SimUserType = Child<Transform>(main, "Popup_SimUserType").gameObject;
            main.Setting.Popup_GameTarget = Child<Transform>(main, "Popup_GameTarget").gameObject;
            main.Setting.Popup_SimUserMayorVote = Child<Transform>(main, "Popup_SimUserMayorVote").gameObject;
            main.Setting.Popup_SimUserAnotherJob = Child<Transform>(main, "Popup_SimUserAnotherJob").gameObject;
            scene.Setting.Window_Main = main;
            var camera = Child<DcCameraController>(scene, "CameraController");
            camera.Setting = new DcCameraController.NSetting();
            // Looks straight down on the middle of the 100x100-tile (1000x1000) ground.
            var eye = Child<Camera>(camera, "Camera");
            eye.transform.position = new Vector3(500, 800, 500);
            eye.transform.rotation = Quaternion.Euler(90, 0, 0);
            scene.Setting.CameraController = camera;
            scene.Setting.DreamCity = DcCity(scene);
            // The trees, rocks and billboards placed about the city (copies of the sets' children, kept inactive).
            var environment = Child<DcPlanEnvironment>(scene, "PlanEnvironment");
            var sets = Child<Transform>(environment, "Sets");
            sets.gameObject.SetActive(false);
            environment.TreeSet = Child<Transform>(sets, "TreeSet").gameObject;
            Child<Transform>(environment.TreeSet.transform, "Tree_01");
            Child<Transform>(environment.TreeSet.transform, "Tree_02");
            environment.RockSet = Child<Transform>(sets, "RockSet").gameObject;
            Child<Transform>(environment.RockSet.transform, "Rock_01");
            environment.Billboard = Child<Transform>(sets, "Billboard").gameObject;
            return scene;
        }

        // The city (the server's city prefab, and in the client's city scene): its tile background (on a ground to pick
        // tiles on), its field units, the root of its sim users and its car generator.
        static DcDreamCity DcCity(Component parent)
        {
            var go = new GameObject("DreamCity");
            if (parent != null) go.transform.SetParent(parent.transform, false);
            var city = go.AddComponent<DcDreamCity>();
            city.Setting.Background = Child<DcBackground>(city, "Background");
            var ground = Child<BoxCollider>(city.Setting.Background, "Ground");
            ground.center = new Vector3(500, -0.5f, 500);
            ground.size = new Vector3(1000, 1, 1000);
            city.Setting.FieldUnitManager = Child<DcFieldUnitManager>(city, "FieldUnitManager");
            city.Setting.SimUserRoot = Child<Transform>(city, "SimUsers");
            // The cars that drive on built roads: copies of CarSet's children (kept inactive).
            var cars = Child<DcCarGenerate>(city, "CarGenerate");
            cars.CarSet = Child<Transform>(cars, "CarSet").gameObject;
            cars.CarSet.SetActive(false);
            Child<DcCarMove>(cars.CarSet.transform, "Car_01").Route = new System.Collections.Generic.List<Vector3>();
            return city;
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
                var city = DcCity(null);
                city.gameObject.SetActive(false);
                root.Manager.DreamCityPrefab = city.gameObject;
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
