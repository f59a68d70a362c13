// Scenes of the JOne game (see Scenes.cs).
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game;
using Zensator.Game.JOne;

namespace Start
{
    public static partial class Scenes
    {
        // The JOne client (JoRoot): its scene holds the canvas with the HUD manager and HUD root, the scene manager, the
        // quest system (login registers the missions with it), the game instance, the lobby scene (JScene_Lobby, which opens the login window) and the settings: the content server answered
        // in-process (JoVirtualContentServer), the virtual field server (single mode). The field's Unity scene
        // (GameSetting.StartFieldName) holds the field with its game mode and start point and two monster groups.
        // After --login ID:PASSWORD and --character KEY, --job field|inventory|skills|status|stores runs that job in the
        // field; --login with --job rooms (and --url of the content server whose hub ClientHub runs) the lobby rooms.
        // --single: single mode (no login window: the user logs in on the root), with JoRoot's test avatar data.
        static Component JOne(StartOptions options)
        {
            var client = CreateRoot<JoRoot>("JoRoot", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                root.ClientSetting.CanvasRoot.gameObject.AddComponent<RectTransform>();
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
                root.HudSetting.HudRoot = Child<RectTransform>(root.ClientSetting.CanvasRoot, "HudRoot");
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                // --server-port N: the FieldServer over TCP on 127.0.0.1:N instead of the virtual field server.
                root.NetSetting.UsingVirtualFieldServer = options.ServerPort == 0;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;
                // --single: single mode; the test avatar (TestModel, 21000001) with the items, skills and quick slots
                // that JoRoot gives it (InitNetDatas_SingleMode, when login makes the game instance).
                if (options.Single)
                {
                    root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Single;
                    root.GameDebugSetting.TestAvatarType = eTestAvatarType.TestModel;
                }
                // --url URL: the content server's address, whose hub (ClientHub) carries the rooms' messages.
                if (options.Url != null)
                {
                    root.ContentServerSetting.ContentServerUrl = options.Url;
                    root.ContentServerSetting.UsingSignalR = true;
                    root.ContentServerSetting.UsingGameRoomList = true;
                }

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            // The windows' prefabs (under JOne's GuiPath) hold their list-item prefabs.
            JOnePrefab<JWindow_LobbyServerSelection>().ServerLstItem = Prefab<JListItem_LobbyServerSelection>().gameObject;
            // The lobby's character subwindow (shown when the lobby opens) is the character list, its items under its root.
            var characters = JOnePrefab<JWindow_LobbyMain>()._subwindows[(int)JWindow_LobbyMain.eSubWindow.CharacterSelect].AddComponent<JWindow_CharacterSelection>();
            characters.HeroListItemPrefab = Prefab<JListItem_CharacterSelection>().gameObject;
            characters.HeroListItemRoot = Child<Transform>(characters, "HeroList");
            // The field window: the HP and MP bars are images, each quick slot holds its icon and text.
            var fieldMain = JOnePrefab<JWindow_FieldMain>();
            fieldMain.SubWindow_PlayerInfo.Object[(int)JWindow_FieldMain.ePlayerInfo.Hp].AddComponent<Image>();
            fieldMain.SubWindow_PlayerInfo.Object[(int)JWindow_FieldMain.ePlayerInfo.Mp].AddComponent<Image>();
            // Each quick slot (its index, icon and text) takes drops and drags; the slots sit in a row at the bottom
            // right of the screen.
            var quickSlots = fieldMain.SubWindow_QuickSlotSetting.Slots;
            for (int i = 0; i < quickSlots.Length; ++i)
            {
                var slot = quickSlots[i];
                slot.SlotIndex = i;
                slot.ImageIcon = Child<Image>(slot, "Icon");
                slot.TextInfo = Child<Text>(slot, "Info");
                JOneSlotUi(slot, new Vector2(1200 + 50 * i, 40));
            }
            // The target's states: four slots under its states' root, each with its icon, time left and stack count.
            var targetInfo = fieldMain.SubWindow_TargetInfo;
            for (int i = 0; i < 4; ++i)
            {
                var slot = Child<JListItem_AbnormalSlot>(targetInfo.RootAbnormalInfo, "AbnormalSlot" + i);
                slot.AbnormalImage = Child<Image>(slot, "Icon");
                slot.AbnormalDurationImage = Child<Image>(slot, "Time");
                slot.AbnormalStackCountText = Child<Text>(slot, "Stack");
                targetInfo.AbnormalSlots.Add(slot);
            }
            // What follows the pointer while a slot is dragged: its icon and text.
            var dragInfo = fieldMain.SubWindow_Common.SlotDragInfo;
            dragInfo.ImageIcon = Child<Image>(dragInfo, "Icon");
            dragInfo.TextInfo = Child<Text>(dragInfo, "Info");
            // The item tooltip is placed on the screen at the slot.
            JOnePrefab<JWindow_InvenItemInfo>().gameObject.AddComponent<RectTransform>();
            // The inventory's slot: its looks (empty, add, lock, item), icon and count.
            var invenSlot = Prefab<JListItem_InvenItemSlot>();
            JOneSlotUi(invenSlot, new Vector2(0, 0));
            var inventory = JOnePrefab<JWindow_Inventory>();
            inventory.InvenSlotSetting.ListItemPrefab = invenSlot.gameObject;
            // Each tab's list lays its slots out in a grid of ten to a row.
            var lists = inventory.InvenSlotSetting.ListItemRoots;
            for (int i = 0; i < lists.Length; ++i)
            {
                var list = lists[i].gameObject.AddComponent<RectTransform>();
                lists[i] = list;
                list.sizeDelta = new Vector2(450, 450);
                var grid = list.gameObject.AddComponent<GridLayoutGroup>();
                grid.cellSize = new Vector2(40, 40);
                grid.spacing = new Vector2(5, 5);
            }
            // The equipment window: one slot per equipment part, each with its empty and filled look and its icon.
            var equipSlots = JOnePrefab<JWindow_EquipInventory>().InvenSlotSetting.NormalSlots;
            for (int i = 0; i < equipSlots.Length; ++i)
            {
                var slot = equipSlots[i];
                slot.EquipItemType = (eEquipItemSlot)i;
                for (int look = 0; look < slot.SlotStateRoots.Length; ++look)
                    slot.SlotStateRoots[look] = new GameObject("Look" + look);
                for (int look = 0; look < slot.SlotStateRoots.Length; ++look)
                    slot.SlotStateRoots[look].transform.SetParent(slot.transform, false);
                slot.ImageItemIcon = Child<Image>(slot, "Icon");
                JOneSlotUi(slot, new Vector2(1000, 50 * i));
            }
            // The minimap's icons (under JOne's Gui folder "10. Prefabs") are images.
            foreach (var icon in new[] { "MiniMap_Player", "MiniMap_NormalMonster", "MiniMap_NamedMonster" })
                Resources.Load<GameObject>("Assets/Data/10. JOne/15. Gui/10. Prefabs/" + icon + ".prefab").AddComponent<Image>();
            JOneSkillWindowPrefab();
            JOneNpcStorePrefab();
            // The room list and the room: their list items (rooms, users, chat lines) and the maps a room is made on.
            var roomList = JOnePrefab<JWindow_LobbyRoomList>();
            roomList.RoomListSetting.RoomListItemPrefab = Prefab<JListItem_LobbyRoom>().gameObject;
            roomList.NewRoomSetting.Dropdown_MapName.options.Add(new Dropdown.OptionData { text = client.GameSetting.StartFieldName });
            var room = JOnePrefab<JWindow_LobbyRoom>();
            room.UserListSetting.ListItemPrefab = Prefab<JListItem_LobbyRoomUser>().gameObject;
            room.RoomChatting.ChatListItemPrefab = Prefab<JListItem_LobbyChat>().gameObject;
            // The FieldServer's field is in the scene DinoAdventureVillage (see FieldServer).
            var fieldScene = options.ServerPort > 0 ? "DinoAdventureVillage" : client.GameSetting.StartFieldName;
            SceneContents.Create().Add(fieldScene, () => JOneFieldScene(fieldScene).gameObject);
            if (!options.Single) new GameObject("GameInstance").AddComponent<JGameInstance>();
            // The UI's input hub stays through the scene changes, as the canvas under the root does.
            UnityEngine.Object.DontDestroyOnLoad(new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>().gameObject);
            if (!options.Single) JOneLobbyScene();
            var host = Host(async host =>
            {
                if (options.Single)
                {
                    // Single mode has no content server for the login window: the player logs in on the root (--login),
                    // which makes the user with its game instance and JoRoot's single-mode data, and the lobby opens.
                    var user = (options.Login ?? "tester:").Split(':', 2);
                    Log("[JOne] single mode: login \"" + await client.LoginAsync(user[0], user.Length > 1 ? user[1] : "") + "\"");
                    // As after the login window: the server selection, where the player takes any server.
                    (await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_LobbyServerSelection>(true)).OnClickEvent_RandomServer();
                    await JOneInField(host, options);
                    return;
                }
                var login = await JOneWindow<JWindow_LobbyLogin>(host);
                await host.Until(() => login.Subwindows[(int)JWindow_LobbyLogin.eSubWindow.Login].activeSelf);
                Log("[JOne] login window: ID \"" + login.LoginSetting.Input_LoginID.text + "\" (saved)");
                if (options.Login != null)
                {
                    // The player types the ID and password (--login ID:PASSWORD) and presses Login.
                    var idPassword = options.Login.Split(':', 2);
                    login.LoginSetting.Input_LoginID.text = idPassword[0];
                    login.LoginSetting.Input_Password.text = idPassword.Length > 1 ? idPassword[1] : "";
                    login.OnClick_Login();
                    await host.Until(() => JOneWindowOpen<JWindow_LobbyServerSelection>() != null || JOneWindowOpen<JWindow_MessageBox>() != null);
                    var box = JOneWindowOpen<JWindow_MessageBox>();
                    Log(box != null ? "[JOne] message: " + box.MessageText.text
                                    : "[JOne] logged in as " + JGameNetClient.NetDataCenter.NetUser.LoginID + ": server selection open");
                    if (box == null && options.Job == "rooms") await JOneRooms(host);
                    if (box != null || options.Character == 0) return;

                    // Any server (--character KEY): the lobby opens; the player picks the character of that avatar key,
                    // which enters the field with it.
                    JOneWindowOpen<JWindow_LobbyServerSelection>().OnClickEvent_RandomServer();
                    await JOneInField(host, options);
                    return;
                }
                if (options.SignUp != null)
                {
                    // The player opens the sign-up form, types the ID, an e-mail and the password twice
                    // (--signup ID:PASSWORD) and presses Sign Up.
                    var idPassword = options.SignUp.Split(':', 2);
                    login.OnClick_OpenSignupWindow();
                    login.SignUpSetting.Input_LoginID.text = idPassword[0];
                    login.SignUpSetting.Input_Email.text = idPassword[0] + "@jone.test";
                    login.SignUpSetting.Input_Password.text = login.SignUpSetting.Input_Password2.text = idPassword.Length > 1 ? idPassword[1] : "";
                    login.OnClick_SignUp();
                    await host.Until(() => JOneWindowOpen<JWindow_LobbyMain>() != null || JOneWindowOpen<JWindow_MessageBox>() != null);
                    var box = JOneWindowOpen<JWindow_MessageBox>();
                    Log(box != null ? "[JOne] message: " + box.MessageText.text
                                    : "[JOne] signed up as " + JGameNetClient.NetDataCenter.NetUser.LoginID + ": lobby open");
                    return;
                }
                // The player stays at the window until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        // The lobby opens with its character list: the player clicks the character of that avatar key (--character KEY),
        // which enters the field with it, and the job (--job) runs there.
        static async Task JOneInField(HostScript host, StartOptions options)
        {
            await JOneWindow<JWindow_LobbyMain>(host);
            var list = await JOneWindow<JWindow_CharacterSelection>(host);
            var items = list.HeroListItemRoot.GetComponentsInChildren<JListItem_CharacterSelection>();
            Log("[JOne] characters: " + string.Join(", ", System.Array.ConvertAll(items, item => item.NetData == null ? "empty" : item.NetData.AvatarKey + " " + item.Nickname.text)));
            if (options.Character == 0) return;
            System.Array.Find(items, item => item.NetData != null && item.NetData.AvatarKey == options.Character).OnClick_EnterField();
            await host.Until(() => JFieldScene.ClientInstance != null && JGameInstance.ClientInstance.MyAvatar != null, 60f);
            var mine = JGameInstance.ClientInstance.MyAvatar;
            Log("[JOne] entered field " + JGameNetClient.GameInstance.MyNetScene.Name + " (scene " + JFieldScene.ClientInstance.Name + ") with avatar " + mine.NetData.AvatarKey);
            // Single mode: the weapon in the avatar's hand and its skills on the quick slots 1 to 0.
            if (options.Single)
            {
                await JOneWindow<JWindow_FieldMain>(host);
                var hand = mine.NetItemInventory.RightHandWeapon ?? mine.NetItemInventory.LeftHandWeapon;
                var slots = new System.Collections.Generic.List<string>();
                for (int i = 0; i < 10; ++i) slots.Add(JOneQuickSlot(i));
                Log("[JOne] single mode: weapon " + (hand == null ? "none" : hand.ItemKey + " " + hand.WeaponType) + "; quick slots: " + string.Join(", ", slots));
            }
            if (options.Job == "field") await JOneFieldWindow(host);
            if (options.Job == "inventory") await JOneInventory(host);
            if (options.Job == "skills") await JOneSkills(host);
            if (options.Job == "status") await JOneStatus(host);
            if (options.Job == "stores") await JOneStores(host);
            // --watch: the player stays in the field and prints what reaches it (see Scenes.FieldTcp.cs).
            if (options.Watch) await WatchField(host, "JOne");
        }

        // --job field: the field window shows HP and MP and FPS; the keys I, O and P open the inventory with the
        // equipment, the skills and the status, and pressed again close them.
        static async Task JOneFieldWindow(HostScript host)
        {
            var field = await JOneWindow<JWindow_FieldMain>(host);
            await host.Frames(10);
            var info = field.SubWindow_PlayerInfo;
            Log("[JOne] HP " + info.InfoTexts[(int)JWindow_FieldMain.ePlayerInfo.Hp].text + " (bar " + info.HpImage.fillAmount.ToString("0.00")
                + "), MP " + info.InfoTexts[(int)JWindow_FieldMain.ePlayerInfo.Mp].text + " (bar " + info.MpImage.fillAmount.ToString("0.00") + "), "
                + (field.FPSDebug_Text.Game_FPS.text.StartsWith("FPS: ") ? "FPS shown" : "no FPS"));
            // The field's two monsters spawn beside the player and show on the minimap.
            var minimap = field.SubWindow_MiniMap.ObjectRoot;
            await host.Until(() => minimap.GetComponentsInChildren<Image>().Length == 2);
            var icons = new System.Collections.Generic.List<string>();
            foreach (var icon in minimap.GetComponentsInChildren<Image>()) icons.Add(icon.name.Replace(".prefab(Clone)", "").Replace(".prefab", ""));
            icons.Sort();
            Log("[JOne] minimap: " + string.Join(", ", icons) + "; monsters " + System.Linq.Enumerable.Count(JFieldScene.ClientInstance.AIAvatars));
            // F attacks the goblin in front: it is the target, with its name, HP and states.
            var target = field.SubWindow_TargetInfo;
            Input.SetKey(KeyCode.F, true);
            await host.Until(() => target.RootGameObject.activeSelf, 10);
            Input.SetKey(KeyCode.F, false);
            await host.Frames(2);
            Log("[JOne] target: " + target.TargetNameText.text + ", HP " + target.TargetHpText.text + ", states " + target.AbnormalSlots.FindAll(slot => slot.gameObject.activeSelf).Count);
            foreach (var key in new[] { KeyCode.I, KeyCode.O, KeyCode.P, KeyCode.I, KeyCode.O, KeyCode.P })
            {
                await host.HoldKeys(new[] { key }, 2);
                await host.Frames(5);
                Log("[JOne] key " + key + ": inventory " + (JOneWindowOpen<JWindow_Inventory>() != null) + ", equipment " + (JOneWindowOpen<JWindow_EquipInventory>() != null)
                    + ", skills " + (JOneWindowOpen<JWindow_SkillInventory>() != null) + ", status " + (JOneWindowOpen<JWindow_PlayerStatus>() != null)
                    + "; cursor " + (Cursor.visible ? "shown" : "hidden"));
            }
        }

        // A slot of the inventory, equipment or quick slots: its picture (where the pointer finds it) at that place on the
        // screen, and what lets the player drag it and drop on it.
        static void JOneSlotUi(Component slot, Vector2 position)
        {
            var picture = slot.GetComponent<Image>() ?? slot.gameObject.AddComponent<Image>();
            picture.rectTransform.sizeDelta = new Vector2(40, 40);
            picture.rectTransform.anchoredPosition = position;
            slot.gameObject.AddComponent<JInvenSlotDragSupport>();
            slot.gameObject.AddComponent<JInvenSlotDropSupport>();
        }

        // The skill window: its three scroll views (each a viewport holding a list) and scroll bars, and a skill tree
        // for the sword (the melee skills) and for the staff (the ranged skills), each slot bound to its skill's key.
        static void JOneSkillWindowPrefab()
        {
            var window = JOnePrefab<JWindow_SkillInventory>();
            for (int i = 0; i < window.TreeScrollView.Length; ++i)
            {
                var view = window.TreeScrollView[i].AddComponent<ScrollRect>();
                Child<RectTransform>(Child<RectTransform>(view, "Viewport"), "List");
                window.ContentLine_ScrollBar[i].AddComponent<Scrollbar>();
            }
            // The weapon dropdown lists the weapon types in order.
            foreach (eWeaponType weaponType in System.Enum.GetValues(typeof(eWeaponType)))
                if (weaponType >= 0) window.BaseSetting.Dropdown_ItemType.options.Add(new Dropdown.OptionData { text = weaponType.ToString() });
            foreach (var (weaponType, firstKey) in new[] { (eWeaponType.TwoHand_Sword, 30001001), (eWeaponType.TwoHand_Staff, 30003001) })
            {
                var root = window.SubWindowSkillTrees[(int)weaponType].Root;
                for (int i = 0; i < 3; ++i)
                {
                    // Each slot is a prefab of its own (its name, level, description, icon and the icon of an unbound slot).
                    var slot = Resources.Load<GameObject>("JOne/SkillTree/" + (firstKey + i * 10) + "/JListItem_SkillSlot.prefab").GetComponent<JListItem_SkillSlot>();
                    slot.transform.SetParent(root.transform, false);
                    slot.SkillGuid = firstKey + i * 10;
                    slot.gameObject.AddComponent<JInvenSlotDragSupport>();
                }
            }
        }

        // ClientHub (--port N, else 5000): the content server's hub on 127.0.0.1, which carries the rooms' messages.
        static Component ClientHub(StartOptions options)
        {
            int port = options.Port > 0 ? options.Port : 5000;
            var hub = new ContentServerHub.ClientHub(port);
            var host = Host(async host =>
            {
                Log("[ClientHub] ready on port " + port);
                await new TaskCompletionSource<bool>().Task;
            });
            return host;
        }

        // --job rooms (with --url, the content server's hub): at any server the player opens the room list, removes the
        // listed room, makes a room and is in it; a guest enters, chats, the player answers, the guest leaves; the
        // player starts the game and enters the field.
        static async Task JOneRooms(HostScript host)
        {
            JOneWindowOpen<JWindow_LobbyServerSelection>().OnClickEvent_RandomServer();
            await JOneWindow<JWindow_LobbyMain>(host);
            var manager = JSingleton<JWindowManager>.Instance;
            manager.OpenWindow<JWindow_LobbyRoomList>();
            var list = await JOneWindow<JWindow_LobbyRoomList>(host);
            var listRoot = list.RoomListSetting.RoomListItemRoot;
            string rooms()
            {
                var titles = new System.Collections.Generic.List<string>();
                foreach (var item in listRoot.GetComponentsInChildren<JListItem_LobbyRoom>()) titles.Add(item.Text_Title.text);
                return titles.Count == 0 ? "none" : string.Join(", ", titles);
            }
            await host.Until(() => listRoot.GetComponentsInChildren<JListItem_LobbyRoom>().Length > 0);
            Log("[JOne] rooms: " + rooms());
            listRoot.GetComponentInChildren<JListItem_LobbyRoom>().OnClick_ListItem();
            list.OnClick_RemoveRoom();
            await host.Frames(2);
            list.OnClick_RefreshRoomList();
            await host.Until(() => listRoot.GetComponentsInChildren<JListItem_LobbyRoom>().Length == 0);
            Log("[JOne] removed the selected room: rooms " + rooms());
            // Joining the removed room (still picked) is refused with its message.
            list.OnClick_JoinRoom();
            await host.Until(() => JOneWindowOpen<JWindow_MessageBox>() != null);
            Log("[JOne] join the removed room: " + JOneWindowOpen<JWindow_MessageBox>().MessageText.text);
            JOneWindowOpen<JWindow_MessageBox>().OnClick_OK();

            // The hub's connection (made at login) is up before the room's group is joined.
            var connecting = System.DateTime.UtcNow;
            await host.Until(() => (System.DateTime.UtcNow - connecting).TotalSeconds > 2);
            list.NewRoomSetting.Input_RoomName.text = "Tester's room";
            list.OnClick_MakeRoom();
            var room = await JOneWindow<JWindow_LobbyRoom>(host);
            var users = room.UserListSetting.ListItemRoot;
            string names()
            {
                var texts = new System.Collections.Generic.List<string>();
                foreach (var item in users.GetComponentsInChildren<JListItem_LobbyRoomUser>()) texts.Add(item.Text_Title.text);
                return string.Join(", ", texts);
            }
            await host.Until(() => users.GetComponentsInChildren<JListItem_LobbyRoomUser>().Length == 1);
            var netRoom = JAppInstance.ClientInstance.MyNetGameRoom;
            Log("[JOne] room made: " + room.RoomInfoSetting.Text_RoomName.text + " on " + room.RoomInfoSetting.Text_MapName.text + ", id " + netRoom.Guid + ", users: " + names());

            await host.Until(() => users.GetComponentsInChildren<JListItem_LobbyRoomUser>().Length == 2, 60);
            Log("[JOne] a user entered: users " + names());
            var chat = room.RoomChatting.ChatListItemRoot;
            string lines()
            {
                var texts = new System.Collections.Generic.List<string>();
                foreach (var item in chat.GetComponentsInChildren<JListItem_LobbyChat>()) texts.Add(item.Speaker.text + ": " + item.Message.text);
                return string.Join(" | ", texts);
            }
            await host.Until(() => chat.GetComponentsInChildren<JListItem_LobbyChat>().Length == 1, 60);
            Log("[JOne] chat: " + lines());
            room.RoomChatting.Input_Chat.text = "hi guest";
            room.OnInput_ChatMessage();
            await host.Until(() => chat.GetComponentsInChildren<JListItem_LobbyChat>().Length == 2, 60);
            Log("[JOne] chat: " + lines());
            await host.Until(() => users.GetComponentsInChildren<JListItem_LobbyRoomUser>().Length == 1, 60);
            Log("[JOne] a user left: users " + names());

            room.OnClick_StartRoom();
            await host.Until(() => JFieldScene.ClientInstance != null && JGameInstance.ClientInstance.MyAvatar != null, 60f);
            Log("[JOne] game started: entered field " + JGameNetClient.GameInstance.MyNetScene.Name + " with avatar " + JGameInstance.ClientInstance.MyAvatar.NetData.AvatarKey);
        }

        // JOne's field scene: the field with its game mode and start point, and two monster groups (MonsterGroup 1 and 2)
        // whose areas lie beside the start point.
        static JInstanceFieldScene JOneFieldScene(string name)
        {
            var field = FieldSceneObjects(name);
            for (int group = 1; group <= 2; ++group)
            {
                var go = new GameObject("MonsterZone" + group);
                go.SetActive(false);
                go.transform.SetParent(field.transform, false);
                // The goblins' area is 2 in front of the start point, the chiefs' 20 to the side.
                go.transform.localPosition = group == 1 ? new Vector3(0f, 0f, 2f) : new Vector3(20f, 0f, 10f);
                var zone = go.AddComponent<JFieldZone_MonsterGroup>();
                zone.MonsterGroupId = group;
                zone.SpawnInterval = 1;
                Child<BoxCollider>(zone, "Area").size = group == 1 ? new Vector3(0.1f, 1f, 0.1f) : new Vector3(5f, 1f, 5f);
                go.SetActive(true);
                field.AddFieldZone(zone);
            }
            return field;
        }

        // The NPC store: a toggle for each tab (buy, sell, buy back), the money to pay with (each choice's toggle holds its
        // check mark) and the amount pad's prefab.
        static void JOneNpcStorePrefab()
        {
            var store = JOnePrefab<JWindow_NpcStore>();
            foreach (var tab in store.Toggle_Tabs) tab.AddComponent<Toggle>();
            foreach (var money in store.UseMoney)
                Child<RectTransform>(Child<RectTransform>(Child<RectTransform>(money.transform, "Toggle"), "Check"), "Mark");
            var pad = Resources.Load<GameObject>("JOne/NpcStore/InputAmountPopup.prefab");
            pad.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 300);
            store.InputAmountPopup_Prefab = pad;
            // No amount pad is open in the prefab.
            store.InputAmountPopup = null;
        }

        // --job status: the key P opens the status window of the player's avatar.
        static async Task JOneStatus(HostScript host)
        {
            await JOneWindow<JWindow_FieldMain>(host);
            await host.HoldKeys(new[] { KeyCode.P }, 2);
            var status = await JOneWindow<JWindow_PlayerStatus>(host);
            await host.Frames(2);
            Log("[JOne] status: " + status.HeroNameText.text + ", level " + status.LvText.text + ", HP " + status.HpText.text + ", MP " + status.MpText.text);
        }

        // --job stores: the NPC store opens; the player picks the sell, buy back and buy tabs, pays from the warehouse and
        // opens the amount pad at an item; then the store opens at its purchase tab, and the player picks its tabs.
        static async Task JOneStores(HostScript host)
        {
            await JOneWindow<JWindow_FieldMain>(host);
            var manager = JSingleton<JWindowManager>.Instance;
            var npcStore = await manager.OpenWindowAsync<JWindow_NpcStore>();
            await host.Frames(2);
            string shown() => string.Join(" ", System.Linq.Enumerable.Select(new[] { npcStore.BuyTab_ObjectList, npcStore.SellTab_ObjectList, npcStore.ReBuyTab_ObjectList },
                tab => tab[(int)JWindow_NpcStore.eTabObjectList.SubWindow].activeSelf ? "shown" : "hidden"));
            string checks() => string.Join(" ", System.Linq.Enumerable.Select(npcStore.UseMoney, money => money.transform.GetChild(0).Find("Check").gameObject.activeSelf ? "checked" : "unchecked"));
            foreach (var tab in new[] { JWindow_NpcStore.eStoreTab.Sell, JWindow_NpcStore.eStoreTab.ReBuy, JWindow_NpcStore.eStoreTab.Buy })
            {
                npcStore.Toggle_Tabs[(int)tab].GetComponent<Toggle>().isOn = true;
                npcStore.Change_Tab((int)tab);
                Log("[JOne] NPC store tab " + tab + ": buy, sell, buy back " + shown() + "; inventory, warehouse money " + checks());
            }
            npcStore.CheckUseMyMoney((int)JWindow_NpcStore.eUseMoney.Warehouse);
            Log("[JOne] NPC store pays from the warehouse: inventory, warehouse money " + checks());
            var item = Child<RectTransform>(npcStore.BuyTab_ObjectList[(int)JWindow_NpcStore.eTabObjectList.Content].transform, "Item");
            item.position = new Vector3(300, 400, 0);
            npcStore.InputAmount(item.gameObject);
            var pad = npcStore.InputAmountPopup;
            Log("[JOne] amount pad under " + pad.transform.parent.name + " at " + pad.GetComponent<RectTransform>().position + " (item at " + item.position + ")");
            npcStore.Toggle_Tabs[(int)JWindow_NpcStore.eStoreTab.Sell].GetComponent<Toggle>().isOn = true;
            npcStore.Change_Tab((int)JWindow_NpcStore.eStoreTab.Sell);
            await host.Frames(2);
            Log("[JOne] NPC store tab Sell: amount pad " + (pad == null ? "closed" : "open"));

            var store = await manager.OpenWindowAsync<JWindow_Store>();
            Log("[JOne] store tab " + store._currentTab + ", " + store._currentSubTab);
            store.OnClick_ChangeTab(3);
            store.OnClick_ChangeSubTab(0);
            Log("[JOne] store tab " + (int)store._currentTab + ", " + store._currentSubTab);
        }

        // The player drags from one slot and lets go over another (at its picture's middle).
        static void JOneDrag(Component from, Component to)
        {
            var corners = new Vector3[4];
            to.GetComponent<RectTransform>().GetWorldCorners(corners);
            var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = (corners[0] + corners[2]) / 2 };
            var drag = from.GetComponent<JInvenSlotDragSupport>();
            ((UnityEngine.EventSystems.IBeginDragHandler)drag).OnBeginDrag(pointer);
            ((UnityEngine.EventSystems.IDragHandler)drag).OnDrag(pointer);
            ((UnityEngine.EventSystems.IEndDragHandler)drag).OnEndDrag(pointer);
        }

        static string JOneQuickSlot(int index)
        {
            var slot = JGameInstance.ClientInstance.MyAvatar.NetQuickSlots[index];
            var element = slot == null ? null : slot.SlotElement;
            return element is JNetData_Item item ? "item " + item.ItemKey : element is JNetData_Skill skill ? "skill " + skill.SkillKey : "empty";
        }

        // --job inventory: the key I opens the inventory with the equipment; the tooltip of a slot, use (the potion) and equip
        // (the bow) by double click, unequip by double clicking the equipment slot, drag the blue potion to quick slot 1
        // (key 1 uses it) and to another slot.
        static async Task JOneInventory(HostScript host)
        {
            await JOneWindow<JWindow_FieldMain>(host);
            await host.HoldKeys(new[] { KeyCode.I }, 2);
            var inventory = await JOneWindow<JWindow_Inventory>(host);
            var equipment = await JOneWindow<JWindow_EquipInventory>(host);
            await host.Frames(5);
            var root = inventory.InvenSlotSetting.ListItemRoots[0];
            JListItem_InvenItemSlot slotAt(int i) => root.GetChild(i).GetComponent<JListItem_InvenItemSlot>();
            string slots()
            {
                var texts = new System.Collections.Generic.List<string>();
                int locked = 0;
                for (int i = 0; i < root.childCount; ++i)
                {
                    var slot = slotAt(i);
                    int state = System.Array.FindIndex(slot.StateRoots, look => look.activeSelf);
                    if (state == (int)JListItem_InvenItemSlot.eSlotState.Lock) ++locked;
                    else texts.Add(slot.NetData != null ? slot.NetData.ItemKey.ToString() : ((JListItem_InvenItemSlot.eSlotState)state).ToString());
                }
                return string.Join(" ", texts) + " +" + locked + " locked";
            }
            string equipped(eEquipItemSlot part)
            {
                var slot = equipment.FindSlot(true, part);
                return slot.NetData != null && slot.SlotStateRoots[1].activeSelf ? slot.NetData.ItemKey.ToString() : "empty";
            }
            Log("[JOne] storage: " + slots() + "; right hand " + equipped(eEquipItemSlot.RightHand));

            slotAt(1).OnMouse_PointerEnter();
            var info = await JOneWindow<JWindow_InvenItemInfo>(host);
            await host.Frames(2);
            Log("[JOne] tooltip: " + info.ItemNameText.text + ", sells for " + info.SellPriceText.text);

            var avatar = JGameInstance.ClientInstance.MyAvatar;
            var potion = slotAt(0).NetData;
            slotAt(0).OnDoubleClick_Slot();
            await host.Frames(5);
            Log("[JOne] double click " + potion.ItemKey + ": used " + JGameInstance.ClientInstance.MyItemInventory.m_UseItemList.ContainsKey(potion.ItemKey));

            slotAt(3).OnDoubleClick_Slot();
            await host.Frames(10);
            Log("[JOne] double click 100051: right hand " + equipped(eEquipItemSlot.RightHand) + ", storage: " + slots());
            equipment.FindSlot(true, eEquipItemSlot.RightHand).OnDoubleClick_Slot();
            await host.Frames(10);
            // The inventory shows the unequipped item when it opens again.
            await host.HoldKeys(new[] { KeyCode.I }, 2);
            await host.HoldKeys(new[] { KeyCode.I }, 2);
            await host.Frames(5);
            root = JOneWindowOpen<JWindow_Inventory>().InvenSlotSetting.ListItemRoots[0];
            Log("[JOne] double click the right hand: right hand " + equipped(eEquipItemSlot.RightHand) + ", storage: " + slots());

            var quickSlot = JWindow_FieldMain.Instance.GetQuickSlot(0);
            JOneDrag(slotAt(1), quickSlot);
            await host.Frames(5);
            Log("[JOne] drag 1001 to quick slot 1: quick slot 1 " + JOneQuickSlot(0) + " (" + quickSlot.TextInfo.text + "), storage: " + slots());
            var bluePotion = slotAt(1).NetData;
            await host.HoldKeys(new[] { KeyCode.Alpha1 }, 2);
            await host.Frames(5);
            Log("[JOne] key 1: " + bluePotion.ItemKey + " used " + JGameInstance.ClientInstance.MyItemInventory.m_UseItemList.ContainsKey(bluePotion.ItemKey));

            JOneDrag(slotAt(1), slotAt(4));
            await host.Frames(5);
            Log("[JOne] drag slot 2 to slot 5: storage: " + slots());
        }

        // --job skills: the key O opens the skill window at the tree of the weapon in hand (the sword), the player picks
        // the staff's tree and drags its first skill to quick slot 2 and its passive skill to quick slot 3 (refused).
        static async Task JOneSkills(HostScript host)
        {
            await JOneWindow<JWindow_FieldMain>(host);
            await host.HoldKeys(new[] { KeyCode.O }, 2);
            var window = await JOneWindow<JWindow_SkillInventory>(host);
            await host.Frames(2);
            string tree()
            {
                var texts = new System.Collections.Generic.List<string>();
                foreach (var slot in window.GetComponentsInChildren<JListItem_SkillSlot>())
                    texts.Add(slot.SkillGuid + (slot.Image_ActiveIcon.gameObject.activeSelf ? " unbound" : " " + slot.NetData.DataInfo_Skill.eSkillType));
                return string.Join(", ", texts);
            }
            Log("[JOne] skill points " + window.BaseSetting.Text_SkillPoint.text + "; tree: " + tree());
            window.BaseSetting.Dropdown_ItemType.value = (int)eWeaponType.TwoHand_Staff;
            window.OnDropdownWeaponType();
            Log("[JOne] staff's tree: " + tree());
            var slots = window.GetComponentsInChildren<JListItem_SkillSlot>();
            JOneDrag(slots[0], JWindow_FieldMain.Instance.GetQuickSlot(1));
            JOneDrag(slots[2], JWindow_FieldMain.Instance.GetQuickSlot(2));
            await host.Frames(2);
            Log("[JOne] drag " + slots[0].SkillGuid + " to quick slot 2: " + JOneQuickSlot(1) + "; drag " + slots[2].SkillGuid + " to quick slot 3: " + JOneQuickSlot(2));
            // Key 2 uses the skill: its action hits the goblin in front, the field window's target, and slows it (a state
            // the window shows).
            var target = JWindow_FieldMain.Instance.SubWindow_TargetInfo;
            Input.SetKey(KeyCode.Alpha2, true);
            await host.Until(() => target.RootGameObject.activeSelf, 10);
            Input.SetKey(KeyCode.Alpha2, false);
            await host.Until(() => target.AbnormalSlots.Exists(slot => slot.gameObject.activeSelf), 10);
            Log("[JOne] key 2: target " + target.TargetNameText.text + ", HP " + target.TargetHpText.text + ", states "
                + string.Join(", ", JOneTarget().AvatarStatus.AbnormalStateList.ConvertAll(state => state.AbnormalStateType + " x" + state.CurrentStack))
                + " (slots shown " + target.AbnormalSlots.FindAll(slot => slot.gameObject.activeSelf).Count + ")");
        }

        // The field window's target: the last avatar that the player's attacks hit.
        static JAvatar JOneTarget()
        {
            var mine = JGameInstance.ClientInstance.MyAvatar;
            var targets = mine.ActionScriptController._attackDamageTargetList;
            return mine.CurrentField.FindAvatar(targets[targets.Count - 1]);
        }

        // Waits until the window of that type is open.
        static async Task<T> JOneWindow<T>(HostScript host) where T : JWindow_base
        {
            await host.Until(() => JOneWindowOpen<T>() != null);
            Log("[JOne] " + typeof(T).Name + " open");
            return JOneWindowOpen<T>();
        }

        // The prefab that JWindowManager loads for a JOne window (GuiPath/T.prefab).
        static T JOnePrefab<T>() where T : Component
        {
            return Resources.Load<GameObject>(JWindow_base.GuiPath + "/" + typeof(T).Name + ".prefab").GetComponent<T>();
        }

        static T JOneWindowOpen<T>() where T : JWindow_base
        {
            var window = JSingleton<JWindowManager>.Instance.FindWindow<T>();
            return window != null && window.gameObject.activeInHierarchy ? window : null;
        }

        // What JOne's lobby scene holds: JScene_Lobby (no login prefab set: it opens JWindow_LobbyLogin) and the avatar root.
        static JScene_Lobby JOneLobbyScene()
        {
            var go = new GameObject("JOneLobby");
            go.SetActive(false);
            var lobby = go.AddComponent<JScene_Lobby>();
            lobby.Setting.AvatarRoot = new GameObject("AvatarRoot");
            lobby.Setting.AvatarRoot.transform.SetParent(go.transform, false);
            go.SetActive(true);
            return lobby;
        }
    }
}
