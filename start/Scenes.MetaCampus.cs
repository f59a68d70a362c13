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
        // port of a MetaCampusServer on 127.0.0.1. The client's user is made with its game instance; the lobby scene
        // (MetaCampusLobby) holds JScene_Lobby (login window McWindow_LobbyLogin, lobby window McWindow_LobbyMain, the
        // avatar root); the village scene (MetaCampusVillage) the field, its game mode, start point, the teacher NPC and a
        // portal to the battle field scene (MetaCampusBattleField), a field that is no village. The windows' prefabs get the rows
        // and parts their inspector would hold. The root wakes, loads MetaCampusTable and the lobby opens the login window
        // (its ID field offers the saved login); the player then logs in (see below) and enters the village. --job names
        // what the player does then: signup, create, keys, village, mail, battle, battle-guard, settings, colleague,
        // quest, mission, mission-reward, store, inventory, friends, talk (each one's steps are told at its function).
        static Component MetaCampus(StartOptions options)
        {
            var contents = SceneContents.Create();
            contents.Add(DfBase.SceneName_Village, () =>
            {
                var village = FieldSceneObjects(DfBase.SceneName_Village);
                village.FieldSetting.Village = true;
                // A portal 3 units ahead of the start point to the battle field.
                var portal = new GameObject("Portal");
                portal.SetActive(false);
                portal.transform.SetParent(village.transform, false);
                portal.transform.localPosition = new Vector3(0, 0, 3);
                portal.AddComponent<BoxCollider>().size = new Vector3(2, 40, 1);
                portal.AddComponent<JFieldZoneTrigger_Portal>().FieldName = McBattleField;
                portal.SetActive(true);
                // The teacher (NPC 9001), who gives and completes the quest 5001 (and completes the mission 5002).
                Child<JVillageNpc>(village, "Teacher").NpcID = 9001;
                return village.gameObject;
            });
            // A battle field (not a village: its field window is the battle window).
            contents.Add(McBattleField, () => FieldSceneObjects(McBattleField).gameObject);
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
            // Its quest menu's rows.
            villageWindow.QuestMenu.ListViewPrefab = McPrefab<McListItem_FieldQuestMenu>().gameObject;

            // The rows of the mailbox and friend window lists, and the settings window's user info lines (name, grade and
            // class, experience, learning, correct rate), graphic quality toggles and learning bars (one per value).
            var mailBox = McPrefab<McWindow_MailBox>();
            mailBox.ReceiveMailBox.ListViewPrefab_Mail = McPrefab<McListItem_Mail>().gameObject;
            mailBox.ReceiveMailBox.ListViewPrefab_Item = McPrefab<McListItem_MailItem>().gameObject;
            mailBox.SendMailBox.ListViewPrefab_Mail = mailBox.ReceiveMailBox.ListViewPrefab_Mail;
            var friend = McPrefab<McWindow_Friend>();
            friend.MyFriend.ListViewPrefab = McPrefab<McListItem_Friend>().gameObject;
            friend.FriendTalk.ListViewPrefab = McPrefab<McListItem_FriendTalk>().gameObject;
            friend.MakeFriends.ListViewPrefab_Request = McPrefab<McListItem_FriendRequest>().gameObject;
            friend.MakeFriends.ListViewPrefab_Finding = McPrefab<McListItem_FriendRecommand>().gameObject;
            // The colleague window holds its detail panel (closed until a colleague is chosen), whose story tab has the set
            // and unset buttons.
            var colleague = McPrefab<McWindow_Colleague>();
            UnityEngine.Object.DestroyImmediate(colleague.Window_ColleagueDetail.gameObject);
            var colleagueDetail = McPrefab<McWindow_ColleagueDetail>();
            colleagueDetail.StoryTab.Buttons = new[]
            {
                Child<Transform>(colleagueDetail, "SetButton").gameObject, Child<Transform>(colleagueDetail, "UnsetButton").gameObject
            };
            colleagueDetail.gameObject.SetActive(false);
            colleagueDetail.transform.SetParent(colleague.transform, false);
            colleague.Window_ColleagueDetail = colleagueDetail;
            // The talk window's list rows and the speech bubble it puts over a speaker.
            var talk = McPrefab<McWindow_Talk>();
            talk.MinimumWindow.ListViewPrefab = talk.NormalWindow.ListViewPrefab = McPrefab<McListItem_Talk>().gameObject;
            talk.HudTalkBubble = McPrefab<McHud_TalkBubble>().gameObject;
            // The rows of the store's, the inventory's and the mission window's lists (an inventory row's equipment and
            // costume buttons).
            var store = McPrefab<McWindow_Store>();
            store.Buy.ListViewPrefab = McPrefab<McListItem_StoreItem_Buy>().gameObject;
            store.Sell.ListViewPrefab = McPrefab<McListItem_StoreItem_Sell>().gameObject;
            var inventory = McPrefab<McWindow_Inventory>();
            inventory.StorageEquipItem.ListViewPrefab = inventory.StorageConsumeItem.ListViewPrefab = McPrefab<McListItem_InvenItem>().gameObject;
            var invenItem = McPrefab<McListItem_InvenItem>();
            invenItem.EquipTabButtons = McChildren<Transform>(invenItem, "EquipButton", 3).Select(t => t.gameObject).ToArray();
            invenItem.CostumeTabButtons = McChildren<Transform>(invenItem, "CostumeButton", 3).Select(t => t.gameObject).ToArray();
            var mission = McPrefab<McWindow_Mission>();
            mission.Quest.ListViewPrefab = mission.Learning.ListViewPrefab = McPrefab<McListItem_Mission>().gameObject;

            // The NPC dialog the quest system opens (the window JWindow_NpcDialog, MetaCampus's McWindow_NpcDialog).
            var npcDialogPrefab = Resources.Load<GameObject>(McGui + "JWindow_NpcDialog.prefab");
            UnityEngine.Object.DestroyImmediate(npcDialogPrefab.GetComponent<JWindow_NpcDialog>());
            var npcDialog = npcDialogPrefab.AddComponent<McWindow_NpcDialog>();
            npcDialog.Setting.Title = Child<UnityEngine.UI.Text>(npcDialog, "Title");
            npcDialog.Setting.Message = Child<UnityEngine.UI.Text>(npcDialog, "Message");
            npcDialog.Setting.QuestButtonRoot = new GameObject("QuestButtons");
            npcDialog.Setting.QuestButtonRoot.transform.SetParent(npcDialog.transform, false);
            npcDialog.Setting.QuestCompleteRoot = new GameObject("QuestComplete");
            npcDialog.Setting.QuestCompleteRoot.transform.SetParent(npcDialog.transform, false);

            var setting = McPrefab<McWindow_GameSetting>();
            setting.UserInfo.Infos = McChildren<UnityEngine.UI.Text>(setting, "Info", 5);
            setting.GameSetting.GraphicOptions = McChildren<UnityEngine.UI.Toggle>(setting, "GraphicOption", 3);
            setting.Learning.Values1 = McChildren<UnityEngine.UI.Image>(setting, "Learning", 6);
            setting.Learning.ValueTexts1 = McChildren<UnityEngine.UI.Text>(setting, "LearningText", 6);
            setting.Learning.Values2 = McChildren<UnityEngine.UI.Image>(setting, "CorrectRate", 6);
            setting.Learning.ValueTexts2 = McChildren<UnityEngine.UI.Text>(setting, "CorrectRateText", 6);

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
            // The lobby (also the MetaCampusLobby scene the battle field returns to).
            System.Func<GameObject> lobbyScene = () => CreateRoot<JScene_Lobby>("MetaCampusLobby", scene =>
            {
                scene.Setting.WindowLoginPrefab = login.gameObject;
                scene.Setting.WindowLobbyPrefab = lobbyMain.gameObject;
                scene.Setting.AvatarRoot = new GameObject("AvatarRoot");
            }).gameObject;
            contents.Add("MetaCampusLobby", lobbyScene);
            lobbyScene();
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
                else if (options.Job == "colleague" || options.Job == "battle-guard")
                {
                    await createAvatar(host, await signUp(host, window));
                    await colleagues(host, options.Job == "colleague");
                    if (options.Job == "battle-guard") await battle(host);
                }
                else await logIn(host, window, (options.Login ?? "student1,secret").Split(','));
                if (options.Job == "keys") await rootKeys<McWindow_Village>(host, "MetaCampus");
                else if (options.Job == "village") await village(host);
                else if (options.Job == "mail") await mail(host);
                else if (options.Job == "mail-item") await mailItem(host);
                else if (options.Job == "battle") await battle(host);
                else if (options.Job == "settings") await settings(host);
                else if (options.Job == "quest") await quest(host, true);
                else if (options.Job == "mission") await missions(host);
                else if (options.Job == "mission-reward")
                {
                    await quest(host, false);
                    await missions(host);
                }
                else if (options.Job == "store") await storeJob(host);
                else if (options.Job == "inventory") await inventoryJob(host);
                else if (options.Job == "friends") await friends(host);
                else if (options.Job == "talk") await talkJob(host);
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
            return Resources.Load<GameObject>(McGui + typeof(T).Name + ".prefab").GetComponent<T>();
        }

        const string McGui = "Assets/Data/51. MetaCampus/15. Gui/Prefabs/";

        // The texts of a list row, in order.
        static string McText(Component row)
        {
            return string.Join(" ", row.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).Where(t => t != ""));
        }

        // Count children of a window prefab, each holding a T, named name0, name1 and so on.
        static T[] McChildren<T>(Component parent, string name, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => Child<T>(parent, name + i)).ToArray();
        }

        // --job keys: in the village the player presses 6 (30 experience) and then 5 (its own death: the message box,
        // whose OK takes it back to the village, TVillage's window shown again). The DinoAdventure and DreamFantasia
        // settings jobs end with them too.
        static async Task rootKeys<TVillage>(HostScript host, string game) where TVillage : JWindow_base
        {
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            long exp = netAvatar.Exp;
            await host.HoldKeys(new[] { KeyCode.Alpha6 }, 2);
            Log("[" + game + "] key 6: experience " + exp + " -> " + netAvatar.Exp + ", level " + netAvatar.Level);
            var before = JGameNetClient.MyAvatar;
            await host.HoldKeys(new[] { KeyCode.Alpha5 }, 2);
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<JWindow_MessageBox>(), 10f);
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            Log("[" + game + "] key 5: " + box.MessageText.text);
            box.OnClick_OK();
            await host.Until(() => JGameNetClient.MyAvatar != null && JGameNetClient.MyAvatar != before && JSingleton<JWindowManager>.Instance.IsOpends<TVillage>(), 30f);
            Log("[" + game + "] back in " + JFieldScene.ClientInstance.Name + " with a new avatar object, window " + typeof(TVillage).Name + " shown True");
        }

        // --job village: the village window shows the player's name, level, HP and experience, gold, the guard slots and
        // the quest menu; the attack and skill buttons drive the avatar's action, the on-screen joystick pushed up runs
        // it forward (the minimap icon follows), and the menu buttons open the other windows.
        static async Task village(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var window = windows.FindWindow<McWindow_Village>();
            var info = window.BaseInfo;
            Log("[MetaCampus] village: name " + info.Name.text + ", level " + info.Level.text + ", HP " + info.HpSlider.fillAmount + ", experience " + info.ExpSlider.fillAmount
                + ", gold " + info.Gold.text + ", diamonds " + info.Diamond.text
                + ", guard slots " + string.Join(",", window.Colleagues.Select(c => c.Root.activeSelf ? c.Name.text : "-")));
            window.OnClick_QuestMenuOn();
            // (The rows made before go at the end of the frame.)
            await host.Frames(1);
            Log("[MetaCampus] quest menu open " + window.QuestMenu.OpenRoot.activeSelf + ", no-quest message " + window.QuestMenu.NoQuestMessage.activeSelf + ": " + string.Join(", ",
                JWindow_base.GetListItems<McListItem_FieldQuestMenu>(window.QuestMenu.ListViewRoot).Select(q => q.Title.text + (q.ProgressRoot.activeSelf ? " (in play)" : ""))));
            window.OnClick_QuestMenuOff();

            var mine = JGameNetClient.MyAvatar;
            var controller = mine.ActionScriptPCController;
            await host.Frames(2);
            var from = mine.Position;
            var minimapFrom = JUtil.GetRectTransform(info.MinimapIcon).anchoredPosition;
            window.Command.VirtualJoystick.Move(new Vector2(0, 1));
            await host.Until(() => Vector3.Distance(from, mine.Position) > 0.5f, 10f);
            Log("[MetaCampus] joystick up: " + controller.ActiveActionChart.ActionName + ", moved " + (Vector3.Distance(from, mine.Position) > 0.5f)
                + ", minimap icon from " + minimapFrom + " up " + (JUtil.GetRectTransform(info.MinimapIcon).anchoredPosition.y > minimapFrom.y));
            window.Command.VirtualJoystick.Release();
            await host.Until(() => controller.ActiveActionChart.ActionName == "WAIT", 10f);

            window.OnClick_Attack();
            await host.Until(() => controller.ActiveActionChart.ActionName != "WAIT", 10f);
            Log("[MetaCampus] attack button: " + controller.ActiveActionChart.ActionName);
            await host.Until(() => controller.ActiveActionChart.ActionName == "WAIT", 10f);
            for (int i = 1; i <= 3; i++)
            {
                window.OnClick_UseSkill(i);
                await host.Until(() => controller.ActiveActionChart.ActionName != "WAIT", 10f);
                Log("[MetaCampus] skill button " + i + ": " + controller.ActiveActionChart.ActionName);
                await host.Until(() => controller.ActiveActionChart.ActionName == "WAIT", 10f);
            }

            window.OnClick_MenuOn();
            Log("[MetaCampus] menu open " + info.MenuRoot.activeSelf);
            foreach (var (button, open) in new (System.Action, System.Func<JWindow_base>)[]
            {
                (window.OnClick_Inventory, () => windows.FindWindow<McWindow_Inventory>()),
                (window.OnClick_Store, () => windows.FindWindow<McWindow_Store>()),
                (window.OnClick_Mail, () => windows.FindWindow<McWindow_MailBox>()),
                (window.OnClick_Friend, () => windows.FindWindow<McWindow_Friend>()),
                (window.OnClick_Mission, () => windows.FindWindow<McWindow_Mission>()),
                (window.OnClick_Colleague, () => windows.FindWindow<McWindow_Colleague>()),
                (window.OnClick_GameSetting, () => windows.FindWindow<McWindow_GameSetting>()),
            })
            {
                button();
                await host.Until(() => open() != null && open().IsActive, 10f);
                await host.Frames(2);
                Log("[MetaCampus] menu button opened " + open().name);
                open().CloseWindow();
                await host.Frames(1);
            }
            window.OnClick_MenuOff();
        }

        // --job mail: from the village the player opens the mailbox: the received mails are listed; it reads one, removes
        // it (yes in the message box), lists the sent mails and reads one, writes a mail (yes) to a player by name (one no
        // player has, refused, then a friend) and goes to the sent tab, and removes all the received mails (yes): those
        // holding an item stay.
        static async Task mail(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<McWindow_Village>().OnClick_Mail();
            await host.Until(() => windows.IsOpends<McWindow_MailBox>(), 10f);
            var box = windows.FindWindow<McWindow_MailBox>();
            System.Func<Transform, McListItem_Mail[]> rows = root => JWindow_base.GetListItems<McListItem_Mail>(root).ToArray();
            var received = box.ReceiveMailBox.ListViewRoot_Mail;
            await host.Until(() => rows(received).Length > 0, 10f);
            Log("[MetaCampus] received mails: " + string.Join(" | ", rows(received).Select(r => r.SenderNamer.text + r.Message.text)));

            rows(received)[1].OnClick_ListItem();
            await host.Frames(2);
            Log("[MetaCampus] read: title " + box.ReceiveMailBox.Title.text + ", from " + box.ReceiveMailBox.Sender.text + ", message " + box.ReceiveMailBox.Message.text
                + ", read " + (rows(received)[1].NetData.State == eMailState.Read));

            rows(received)[1].OnClick_Remove();
            await yes(host);
            await host.Until(() => rows(received).Length == 2, 10f);
            Log("[MetaCampus] removed one: " + string.Join(" | ", rows(received).Select(r => r.SenderNamer.text + r.Message.text)));

            box.OnTab(McWindow_MailBox.eSubWindowType.Send);
            var sent = box.SendMailBox.ListViewRoot_Mail;
            await host.Until(() => rows(sent).Length > 0, 10f);
            Log("[MetaCampus] sent mails (tab shown " + box.SubWindows[1].activeSelf + "): " + string.Join(" | ", rows(sent).Select(r => r.SenderNamer.text + r.Message.text)));
            rows(sent)[0].OnClick_ListItem();
            Log("[MetaCampus] read sent: title " + box.SendMailBox.Title.text);

            // The mail is written to a player by name: a name no player has is refused; a friend's is sent, and the sent
            // tab lists it.
            foreach (var receiver in new[] { "Nobody", "TestFriend1" })
            {
                box.OnTab(McWindow_MailBox.eSubWindowType.Write);
                box.WritePage.ReceiveUserID.text = receiver;
                box.WritePage.Message.text = "See you in the library after class";
                box.OnClick_SendMail();
                await yes(host);
                await host.Until(() => box.CurrentTab == McWindow_MailBox.eSubWindowType.Send, 10f);
                Log("[MetaCampus] wrote a mail to " + receiver + ", tab " + box.CurrentTab + (windows.IsOpends<JWindow_MessageBox>() ? ", " + windows.FindWindow<JWindow_MessageBox>().MessageText.text : ""));
                if (windows.IsOpends<JWindow_MessageBox>()) windows.FindWindow<JWindow_MessageBox>().OnClick_OK();
            }
            await host.Until(() => rows(sent).Length > 1, 10f);
            Log("[MetaCampus] sent mails: " + string.Join(" | ", rows(sent).Select(r => "to " + r.NetData.ReceiverName + ": " + r.Message.text)));

            // (The tab's rows are made again once the mails are fetched.)
            box.OnTab(McWindow_MailBox.eSubWindowType.Receive);
            await host.Frames(5);
            await host.Until(() => rows(received).Length > 0, 10f);
            box.OnClick_RemoveAllMails();
            Log("[MetaCampus] remove all asked " + box.ReceiveMailBox.RemoveMessageBox.activeSelf);
            box.OnClick_RemoveAllMessageBox_Yes();
            await host.Frames(5);
            await host.Until(() => rows(received).Length > 0, 10f);
            Log("[MetaCampus] removed all: the mails left hold items: " + string.Join(" | ", rows(received).Select(r => r.SenderNamer.text + r.Message.text + " (items " + r.NetData.Items.Count + ")")));
        }

        // --job mail-item: from the village the player opens the mailbox, whose received mails are listed, and takes the
        // item of the mail that holds one through the row the window listed for it in the item list: the mail and its row
        // go, and the list fetched again lacks it.
        static async Task mailItem(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<McWindow_Village>().OnClick_Mail();
            await host.Until(() => windows.IsOpends<McWindow_MailBox>(), 10f);
            var box = windows.FindWindow<McWindow_MailBox>();
            System.Func<McListItem_Mail[]> rows = () => JWindow_base.GetListItems<McListItem_Mail>(box.ReceiveMailBox.ListViewRoot_Mail).ToArray();
            await host.Until(() => rows().Length > 0, 10f);
            Log("[MetaCampus] received mails: " + string.Join(" | ", rows().Select(r => r.SenderNamer.text + r.Message.text)));

            System.Func<McListItem_MailItem[]> itemRows = () => JWindow_base.GetListItems<McListItem_MailItem>(box.ReceiveMailBox.ListViewRoot_Item).ToArray();
            var itemRow = itemRows().First();
            var withItem = itemRow.NetData;
            Log("[MetaCampus] item rows listed " + itemRows().Length + ", item mail: " + itemRow.SenderNamer.text + " " + itemRow.Message.text + ", items " + string.Join(",", withItem.Items.Select(i => i.ItemID + "x" + i.Count)));
            itemRow.OnClick_ReceiveItem();
            await host.Until(() => !JNetDataCenter.ClientInstance.NetMails.Contains(withItem), 10f);
            await host.Frames(1);
            Log("[MetaCampus] item taken: item row gone " + (itemRow == null));

            box.OnTab(McWindow_MailBox.eSubWindowType.Receive);
            await host.Frames(2);
            await host.Until(() => rows().Length > 0, 10f);
            Log("[MetaCampus] received mails: " + string.Join(" | ", rows().Select(r => r.SenderNamer.text + r.Message.text)) + ", item rows " + itemRows().Length);
        }

        // --job settings: from the village the player opens the settings window: the user info tab shows the avatar's
        // name, grade and class, experience, learning and correct rate; on the game settings tab it turns the music down,
        // the vibration on and picks the third graphic quality, and applies them; the learning tab shows its bars.
        static async Task settings(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<McWindow_Village>().OnClick_GameSetting();
            await host.Until(() => windows.IsOpends<McWindow_GameSetting>(), 10f);
            var window = windows.FindWindow<McWindow_GameSetting>();
            Log("[MetaCampus] settings: tab " + window.CurrentTab + " shown " + window.TabRoots[0].activeSelf + ", info " + string.Join(" / ", window.UserInfo.Infos.Select(t => t.text))
                + ", experience bar " + window.UserInfo.ExpBar.fillAmount);

            window.OnTab_GameSetting(true);
            var setting = JNetDataCenter.ClientInstance.NetGameSetting;
            Log("[MetaCampus] game settings tab shown " + window.TabRoots[1].activeSelf + ": music " + window.GameSetting.BGMSlider.value + ", effects " + window.GameSetting.EffectSlider.value
                + ", vibration " + window.GameSetting.Vibration.isOn + ", quality " + setting.GraphicQuality + " toggled " + window.GameSetting.GraphicOptions[setting.GraphicQuality].isOn);
            window.GameSetting.BGMSlider.value = 0.25f;
            window.GameSetting.Vibration.isOn = true;
            window.GameSetting.GraphicOptions[setting.GraphicQuality].isOn = false;
            window.GameSetting.GraphicOptions[2].isOn = true;
            window.ApplyGameSetting();
            Log("[MetaCampus] applied: music " + setting.BgmVolumn + ", effects " + setting.EffectVolumn + ", vibration " + setting.UsingVibration + ", quality " + setting.GraphicQuality);

            window.OnTab(McWindow_GameSetting.eTab.Learning);
            Log("[MetaCampus] learning tab shown " + window.TabRoots[2].activeSelf + ": " + string.Join(" ", window.Learning.ValueTexts1.Select(t => t.text))
                + " | " + string.Join(" ", window.Learning.ValueTexts2.Select(t => t.text)));
            window.OnClick_Close();
            await host.Frames(1);
            Log("[MetaCampus] settings closed, shown " + windows.IsOpends<McWindow_GameSetting>());
        }

        // --job colleague: after signing up (which makes the colleagues) and entering the village with a new avatar, the
        // player opens the colleague window (the formation: its own avatar, no colleague), chooses the first colleague
        // (the detail's story tab, then its status tab), sets it in the formation (the village's first guard slot shows
        // it) and unsets it again (--job battle-guard: it stays, and the player goes to the battle field, see battle).
        static async Task colleagues(HostScript host, bool unset)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<McWindow_Village>();
            village.OnClick_Colleague();
            await host.Until(() => windows.IsOpends<McWindow_Colleague>(), 10f);
            var window = windows.FindWindow<McWindow_Colleague>();
            var roots = window.Formation.AvatarRoots;
            await host.Until(() => roots[0].childCount > 0, 10f);
            Log("[MetaCampus] formation: models " + string.Join(",", roots.Select(r => r.childCount)) + ", detail shown " + window.Window_ColleagueDetail.IsActive);

            window.OnClick_Colleague((int)eAvatarType.ColleagueStart);
            var detail = window.Window_ColleagueDetail;
            await host.Until(() => detail.AvatarSetting.AvatarRoot.childCount > 0, 10f);
            Log("[MetaCampus] colleague " + detail.AvatarSetting.Name.text + ": tab " + detail.CurrentTab + " shown " + detail.StoryTab.Root.activeSelf
                + ", set button " + detail.StoryTab.Buttons[0].activeSelf + ", unset button " + detail.StoryTab.Buttons[1].activeSelf);
            detail.OnTab_Status(true);
            Log("[MetaCampus] status tab shown " + detail.StatusTab.Root.activeSelf + ", story tab shown " + detail.StoryTab.Root.activeSelf + ": " + string.Join(" ", detail.StatusTab.Stats.Select(t => t.text)));

            foreach (var set in unset ? new[] { true, false } : new[] { true })
            {
                if (set) detail.OnClick_SetFormation();
                else detail.OnClick_UnsetFormation();
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
                var box = windows.FindWindow<JWindow_MessageBox>();
                await host.Frames(2);
                Log("[MetaCampus] " + (set ? "set" : "unset") + ": " + box.MessageText.text + ", guards " + string.Join(",", JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs.Select(id => id == 0 ? "-" : JNetDataCenter.ClientInstance.NetGuardAvatars.First(g => g.Avatar.AvatarID == id).Avatar.AvatarKey.ToString()))
                    + ", formation models " + string.Join(",", roots.Select(r => r.childCount)) + ", set button " + detail.StoryTab.Buttons[0].activeSelf
                    + ", village guard slots " + string.Join(",", village.Colleagues.Select(c => c.Root.activeSelf ? c.Name.text : "-")));
                box.OnClick_OK();
                await host.Frames(1);
            }
        }

        // --job quest: in the village the player talks to the teacher (NPC 9001; a click on it calls OnTouch): the NPC
        // dialog offers the mission 5001, the player accepts it (its message box) and the village quest menu shows it in
        // play; talking to the teacher again completes it (the dialog's completion) and receiving gives its reward (the
        // item's message; --job mission-reward: the dialog is closed and the reward taken in the mission window).
        static async Task quest(HostScript host, bool receive)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<McWindow_Village>();
            var teacher = UnityEngine.Object.FindObjectOfType<JVillageNpc>();
            var mine = JGameNetClient.MyAvatar;
            teacher.OnTouch(mine);
            await host.Until(() => windows.IsOpends<JWindow_NpcDialog>(), 10f);
            var dialog = (McWindow_NpcDialog)windows.FindWindow<JWindow_NpcDialog>();
            Log("[MetaCampus] teacher: " + dialog.Setting.Message.text + ", accept buttons " + dialog.Setting.QuestButtonRoot.activeSelf);
            dialog.OnClick_QuestAccept();
            await host.Until(() => !windows.IsOpends<JWindow_NpcDialog>() && windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            var netQuest = JNetDataCenter.ClientInstance.FindQuest(5001);
            Log("[MetaCampus] accepted: " + box.MessageText.text + ", quest " + netQuest.DataInfo.Title + " " + netQuest.State);
            box.OnClick_OK();
            village.OnClick_QuestMenuOn();
            // (The rows made before go at the end of the frame.)
            await host.Frames(1);
            Log("[MetaCampus] quest menu: " + string.Join(", ", JWindow_base.GetListItems<McListItem_FieldQuestMenu>(village.QuestMenu.ListViewRoot)
                .Select(q => q.Title.text + (q.ProgressRoot.activeSelf ? " (in play)" : ""))) + ", no-quest message " + village.QuestMenu.NoQuestMessage.activeSelf);
            await host.Frames(2);

            teacher.OnTouch(mine);
            await host.Until(() => windows.IsOpends<JWindow_NpcDialog>(), 10f);
            netQuest = JNetDataCenter.ClientInstance.FindQuest(5001);
            Log("[MetaCampus] teacher again: " + dialog.Setting.Message.text + ", reward button " + dialog.Setting.QuestCompleteRoot.activeSelf + ", quest " + netQuest.State);
            if (!receive)
            {
                dialog.OnClick_Close();
                await host.Frames(1);
                return;
            }
            dialog.OnClick_ReceiveReward();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            box = windows.FindWindow<JWindow_MessageBox>();
            Log("[MetaCampus] reward: " + box.MessageText.text + ", dialog shown " + windows.IsOpends<JWindow_NpcDialog>());
            box.OnClick_OK();
        }

        // --job mission: the player opens the mission window from the village: the quest tab lists the quests and missions
        // (the mission the login put in play), the learning tab the learning missions; a quest cleared (--job
        // mission-reward) shows its receive button, which gives its reward.
        static async Task missions(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<McWindow_Village>().OnClick_Mission();
            await host.Until(() => windows.IsOpends<McWindow_Mission>(), 10f);
            var window = windows.FindWindow<McWindow_Mission>();
            System.Func<Transform, string> list = root => string.Join(", ", JWindow_base.GetListItems<McListItem_Mission>(root)
                .Select(m => m.Title.text + " " + m.ProgressText.text + " " + (eQuestState)System.Array.FindIndex(m.States, g => g.activeSelf) + (m.ReceiveButton.activeSelf ? " (receive)" : "")));
            Log("[MetaCampus] missions: tab " + window.CurrentTab + " shown " + window.TabRoots[0].activeSelf + ": " + list(window.Quest.ListViewRoot));
            window.OnTab((int)McWindow_Mission.eTab.Learning);
            Log("[MetaCampus] learning tab shown " + window.TabRoots[1].activeSelf + ", quest tab shown " + window.TabRoots[0].activeSelf + ": " + list(window.Learning.ListViewRoot));
            window.OnTab((int)McWindow_Mission.eTab.Quest);
            await host.Frames(1);
            var row = JWindow_base.GetListItems<McListItem_Mission>(window.Quest.ListViewRoot).FirstOrDefault(m => m.ReceiveButton.activeSelf);
            if (row == null) return;
            row.OnClick_Receive();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            Log("[MetaCampus] received " + row.Title.text + ": " + windows.FindWindow<JWindow_MessageBox>().MessageText.text + ", receive button " + row.ReceiveButton.activeSelf);
        }

        // --job store: from the village the player opens the store: the buy tab's equipment and consumables lists; buying
        // the golden potion is refused (gold short), the red potion is bought (yes); on the sell tab the player sells its
        // first item (yes); with its storage full, buying the red potion again is refused.
        static async Task storeJob(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<McWindow_Village>().OnClick_Store();
            await host.Until(() => windows.IsOpends<McWindow_Store>(), 10f);
            var window = windows.FindWindow<McWindow_Store>();
            await host.Frames(2);
            System.Func<string> buyList = () => string.Join(", ", JWindow_base.GetListItems<McListItem_StoreItem_Buy>(window.Buy.ListViewRoot).Select(r => r.ItemName.text + " " + r.Price.text));
            Log("[MetaCampus] store: gold " + window.BaseInfo.Gold.text + ", equipment: " + buyList());
            window.OnBuyTab((int)McWindow_Store.eBuyTab.ConsumeItem);
            await host.Frames(2);
            Log("[MetaCampus] consumables: " + buyList());

            var netUser = JNetDataCenter.ClientInstance.NetUser;
            var inventory = JNetDataCenter.ClientInstance.NetItemInventory;
            foreach (var name in new[] { "GoldenPotion", "RedPotion" })
            {
                JWindow_base.GetListItems<McListItem_StoreItem_Buy>(window.Buy.ListViewRoot).First(r => r.ItemName.text == name).OnClick_Item();
                await host.Frames(1);
                Log("[MetaCampus] buy popup " + window.Buy.PopupRoot.activeSelf + ": " + window.Buy.Name.text + " for " + window.Buy.Price.text);
                int items = inventory.MainStorageItems.Count(i => i != null);
                window.OnClick_Purchase();
                if (name == "GoldenPotion")
                {
                    await refused(host);
                    continue;
                }
                await yes(host);
                await host.Until(() => !window.Buy.PopupRoot.activeSelf, 10f);
                Log("[MetaCampus] bought: gold " + netUser.Gold + " (shown " + window.BaseInfo.Gold.text + "), items " + items + " -> " + inventory.MainStorageItems.Count(i => i != null));
            }

            window.OnTab((int)McWindow_Store.eTab.Sell);
            await host.Frames(2);
            var rows = JWindow_base.GetListItems<McListItem_StoreItem_Sell>(window.Sell.ListViewRoot).ToArray();
            Log("[MetaCampus] sell tab shown " + window.TabRoots[1].activeSelf + ": items " + rows.Length);
            rows[0].OnClick_Item();
            await host.Frames(1);
            Log("[MetaCampus] sell: " + window.Sell.Name.text + " for " + window.Sell.Price.text + ", count " + window.Sell.Count.text);
            long gold = netUser.Gold;
            window.OnClick_Sell();
            await yes(host);
            await host.Frames(3);
            Log("[MetaCampus] sold: gold " + gold + " -> " + netUser.Gold + ", items " + rows.Length + " -> " + JWindow_base.GetListItems<McListItem_StoreItem_Sell>(window.Sell.ListViewRoot).Count());

            // Its storage filled with blue potions (as bought ones are put there), the red potion is refused.
            while (inventory.MainStorageEmptySlotCount > 0)
                inventory.AddStorageItem(new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001, ItemCount = 1 });
            window.OnTab((int)McWindow_Store.eTab.Buy);
            window.OnBuyTab((int)McWindow_Store.eBuyTab.ConsumeItem);
            await host.Frames(2);
            JWindow_base.GetListItems<McListItem_StoreItem_Buy>(window.Buy.ListViewRoot).First(r => r.ItemName.text == "RedPotion").OnClick_Item();
            await host.Frames(1);
            Log("[MetaCampus] storage full: " + inventory.MainStorageItems.Count(i => i != null) + " of " + inventory.MainStorageItems.Count + " slots, gold " + netUser.Gold);
            window.OnClick_Purchase();
            await refused(host);
        }

        // --job inventory: the player buys the school cap (a costume) in the store, then opens the inventory from the
        // village: the weapon tab with the player's preview; on the equipment tab it equips the training bow (on the
        // preview and its own avatar) in the place of the bow it holds (Training Bow 3), and that bow again; on the
        // costume tab it puts the cap on and takes it off its slot; then it reinforces the bow through the quiz window,
        // answering its random question.
        static async Task inventoryJob(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<McWindow_Village>();
            village.OnClick_Store();
            await host.Until(() => windows.IsOpends<McWindow_Store>(), 10f);
            var store = windows.FindWindow<McWindow_Store>();
            store.OnBuyTab((int)McWindow_Store.eBuyTab.Costume);
            await host.Frames(2);
            JWindow_base.GetListItems<McListItem_StoreItem_Buy>(store.Buy.ListViewRoot).First(r => r.ItemName.text == "SchoolCap").OnClick_Item();
            await host.Frames(1);
            store.OnClick_Purchase();
            await yes(host);
            await host.Until(() => !store.Buy.PopupRoot.activeSelf, 10f);
            store.CloseWindow();

            village.OnClick_Inventory();
            await host.Until(() => windows.IsOpends<McWindow_Inventory>(), 10f);
            var window = windows.FindWindow<McWindow_Inventory>();
            await host.Until(() => window.InvenAvatar != null, 10f);
            var preview = window.InvenAvatar;
            var mine = JGameNetClient.MyAvatar;
            System.Func<JAvatar, string> worn = avatar => string.Join(",", avatar.ItemInventory.NetItemInventory.EquipItems.Where(i => i != null).Select(i => i.DataInfo.Name));
            Log("[MetaCampus] inventory: tab " + window.CurrentTab + " shown " + window.WeaponInfo.Root.activeSelf + ", preview " + preview.AvatarKey + " wearing " + worn(preview) + ", mine wearing " + worn(mine));

            // Equipment: the bow takes the held bow's place (which goes back to storage), then the held bow the bow's.
            foreach (var name in new[] { "Training Bow", "Training Bow 3" })
            {
                window.OnTab(McWindow_Inventory.eTab.EquipItem);
                await host.Frames(2);
                Log("[MetaCampus] equipment tab: " + string.Join(", ", JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageEquipItem.ListViewRoot).Select(r => r.ItemName.text)));
                JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageEquipItem.ListViewRoot).First(r => r.ItemName.text == name).OnClick_Equip();
                await host.Until(() => worn(mine).Split(',').Contains(name.Replace(" ", "")) && worn(preview).Split(',').Contains(name.Replace(" ", "")), 10f);
                await host.Frames(2);
                Log("[MetaCampus] equipped " + name + ": preview wearing " + worn(preview) + ", mine wearing " + worn(mine));
            }

            // Costume: the cap is put on from the costume tab and taken off from its slot (a double click on the head).
            window.OnTab(McWindow_Inventory.eTab.CostumeItem);
            await host.Frames(2);
            Log("[MetaCampus] costume tab: " + string.Join(", ", JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageConsumeItem.ListViewRoot).Select(r => r.ItemName.text)));
            JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageConsumeItem.ListViewRoot).First(r => r.ItemName.text == "School Cap").OnClick_PutOnCostume();
            await host.Until(() => worn(mine).Contains("SchoolCap") && worn(preview).Contains("SchoolCap"), 10f);
            await host.Frames(2);
            Log("[MetaCampus] put on the cap: preview wearing " + worn(preview) + ", mine wearing " + worn(mine) + ", head slot icon " + window.EquipItemSlots[(int)eEquipItemSlot.Head].Icon.gameObject.activeSelf
                + ", costume tab: " + string.Join(", ", JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageConsumeItem.ListViewRoot).Select(r => r.ItemName.text)));
            window.OnDoubleClick_EquipItem((int)eEquipItemSlot.Head);
            await host.Until(() => !worn(mine).Contains("SchoolCap") && !worn(preview).Contains("SchoolCap"), 10f);
            await host.Frames(2);
            Log("[MetaCampus] took off the cap: preview wearing " + worn(preview) + ", mine wearing " + worn(mine) + ", head slot icon " + window.EquipItemSlots[(int)eEquipItemSlot.Head].Icon.gameObject.activeSelf
                + ", costume tab: " + string.Join(", ", JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageConsumeItem.ListViewRoot).Select(r => r.ItemName.text)));

            window.OnTab(McWindow_Inventory.eTab.EquipItem);
            await host.Frames(2);
            var bow = JWindow_base.GetListItems<McListItem_InvenItem>(window.StorageEquipItem.ListViewRoot).First(r => r.ItemName.text == "Training Bow");
            bow.OnClick_EquipReinforce();
            Log("[MetaCampus] reinforce popup " + window.WeaponEvolutionPopup.Root.activeSelf + ": " + window.WeaponEvolutionPopup.NextItemDesc.text + ", " + window.WeaponEvolutionPopup.EvolutionButtonText.text);
            window.OnClick_OpenWeaponEvolutionQuiz();
            await host.Until(() => windows.IsOpends<McWindow_ItemQuiz>(), 10f);
            var quiz = windows.FindWindow<McWindow_ItemQuiz>();
            await host.Until(() => quiz.Setting.Question.text != "", 10f);
            Log("[MetaCampus] quiz: " + quiz.Setting.Question.text + " " + string.Join(" / ", quiz.Setting.Views.Select(v => v.text)));
            quiz.OnClick_Answer(2);
            await host.Until(() => quiz.ResultSetting.Root.activeSelf, 10f);
            Log("[MetaCampus] answered: correct popup " + quiz.Setting.CorrectPopup.activeSelf + ", success popup " + quiz.ResultSetting.Root.activeSelf);
        }

        // --job friends: from the village the player opens the friends window: its friends; on the make-friends tab the
        // requests (to the player, with accept and refuse buttons, and from it): it accepts one, refuses one and takes back
        // its own; it finds players by name and sends one a request; on the talk tab it writes to its friends.
        static async Task friends(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<McWindow_Village>().OnClick_Friend();
            await host.Until(() => windows.IsOpends<McWindow_Friend>(), 10f);
            var window = windows.FindWindow<McWindow_Friend>();
            await host.Frames(3);
            Log("[MetaCampus] friends: " + string.Join(", ", JWindow_base.GetListItems<McListItem_Friend>(window.MyFriend.ListViewRoot).Select(r => r.TextNickname.text)));

            window.OnTab((int)McWindow_Friend.eTab.MakeFriends);
            await host.Frames(3);
            System.Func<McListItem_FriendRequest[]> requests = () => JWindow_base.GetListItems<McListItem_FriendRequest>(window.MakeFriends.ListViewRoot_Request).ToArray();
            System.Func<string> requestList = () => string.Join(", ", requests().Select(r => r.UserName.text + (r.Buttons[0].activeSelf ? " (to me)" : "")));
            Log("[MetaCampus] requests: " + requestList());

            // It accepts the first request to it and refuses the second, and takes back the one it sent.
            requests()[0].OnClick_AcceptFriend();
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<JWindow_MessageBox>(), 10f);
            var told = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            Log("[MetaCampus] accepted: " + told.MessageText.text);
            told.OnClick_OK();
            await host.Frames(3);
            Log("[MetaCampus] requests: " + requestList());
            requests()[0].OnClick_RejectFriend();
            await yes(host);
            await host.Frames(3);
            Log("[MetaCampus] requests: " + requestList());
            JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>().OnClick_OK();
            requests()[0].OnClick_RemoveFriend();
            await yes(host);
            await host.Frames(3);
            Log("[MetaCampus] requests: " + requestList());
            JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>().OnClick_OK();

            window.MakeFriends.InputField_Name.text = "TestFriend1";
            window.OnInputField_FindFriend();
            await host.Frames(3);
            var found = JWindow_base.GetListItems<McListItem_FriendRecommand>(window.MakeFriends.ListViewRoot_Finding).ToArray();
            // (The client's content server holds its test players once for each virtual server made.)
            Log("[MetaCampus] found \"TestFriend1\": " + string.Join(", ", found.Select(r => r.UserName.text).Distinct()) + ", not-found message " + window.MakeFriends.NotFoundMessage.activeSelf);
            int requestCount = requests().Length;
            var twelve = found.First(r => r.UserName.text == "TestFriend12");
            twelve.OnClick_RequestFriend();
            await host.Frames(3);
            Log("[MetaCampus] requested TestFriend12: request button " + twelve.ButtonRequest.activeSelf + ", requests " + requestCount + " -> " + requests().Length);

            window.OnTab((int)McWindow_Friend.eTab.FriendTalk);
            window.FriendTalk.InputField_Talk.text = "Study group at five?";
            window.OnInputField_FriendTalk();
            await host.Frames(1);
            Log("[MetaCampus] talk tab shown " + window.TabRoots[1].activeSelf + ": " + string.Join(" | ", JWindow_base.GetListItems<McListItem_FriendTalk>(window.FriendTalk.ListViewRoot).Select(r => McText(r)))
                + ", input \"" + window.FriendTalk.InputField_Talk.text + "\"");
        }

        // --job talk: in the village (whose HUD holds the talk window) the player opens the talk window's normal mode and
        // sends a message on each tab (all, whisper, guild, system): each joins the tab's list and, said in the field, the
        // speech bubble over the player's avatar shows it; the small window lists the field and whisper talk.
        static async Task talkJob(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var window = await windows.OpenWindowAsync<McWindow_Talk>();
            await host.Frames(1);
            Log("[MetaCampus] talk window: sub-window " + window.CurrentTab + " shown " + window.SubWindowRoots[0].activeSelf);
            window.OnClick_NormalMode();
            var mine = JGameNetClient.MyAvatar;
            var hudRoot = JGameClientRoot.Instance.HudSetting.HudRoot;
            foreach (var (tab, message) in new[] { (McWindow_Talk.eNormalWindowTab.All, "Hello campus"), (McWindow_Talk.eNormalWindowTab.Whisper, "Psst"),
                (McWindow_Talk.eNormalWindowTab.Guild, "Guild meeting"), (McWindow_Talk.eNormalWindowTab.System, "System check") })
            {
                window.OnClick_NormalWindowTab((int)tab);
                window.OnClick_OpenInputPopup();
                window.NormalWindow.InputMessage.text = message;
                window.OnInputField_Normal_Message();
                await host.Until(() => JWindow_base.GetListItems<McListItem_Talk>(window.NormalWindow.ListViewRoot).Any(r => McText(r).Contains(message)), 10f);
                await host.Frames(1);
                var bubbles = UnityEngine.Object.FindObjectsOfType<McHud_TalkBubble>();
                Log("[MetaCampus] " + tab + " tab: " + string.Join(" | ", JWindow_base.GetListItems<McListItem_Talk>(window.NormalWindow.ListViewRoot).Select(r => McText(r)))
                    + ", input popup " + window.NormalWindow.InputPopup.activeSelf + ", bubble over the speaker " + bubbles.Any(b => b.Message.text == message));
            }
            window.OnClick_CloseNormalMode();
            await host.Frames(2);
            Log("[MetaCampus] small window: " + string.Join(" | ", JWindow_base.GetListItems<McListItem_Talk>(window.MinimumWindow.ListViewRoot).Select(r => McText(r))));
        }

        const string McBattleField = "MetaCampusBattleField";

        // --job battle: the player runs through the village's portal into the battle field: its window shows the HP of the
        // player and of its guards (with none, their bars stay as they are; --job battle-guard: with the colleague it set);
        // the attack, skill and quick-slot buttons act; return (yes) goes back to MetaCampus's lobby, whose lobby window opens.
        static async Task battle(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var stick = windows.FindWindow<McWindow_Village>().Command.VirtualJoystick;
            stick.Move(new Vector2(0f, 1f));
            await host.Until(() => windows.IsOpends<McWindow_BattleField>() && JGameNetClient.MyAvatar != null && JFieldScene.ClientInstance.name == McBattleField, 30f);
            stick.Release();
            var window = windows.FindWindow<McWindow_BattleField>();
            await host.Frames(2);
            Log("[MetaCampus] battle field " + JFieldScene.ClientInstance.Name + ", village window shown " + windows.IsOpends<McWindow_Village>()
                + ", bars: " + string.Join(", ", window.AvatarInfos.Select(i => i.Name.text + " " + i.HealthBar.fillAmount)));

            var controller = JGameNetClient.MyAvatar.ActionScriptPCController;
            window.OnClick_Attack();
            await host.Until(() => controller.ActiveActionChart.ActionName != "WAIT", 10f);
            Log("[MetaCampus] battle attack button: " + controller.ActiveActionChart.ActionName);
            await host.Until(() => controller.ActiveActionChart.ActionName == "WAIT", 10f);
            window.OnClick_UseSkill(2);
            await host.Until(() => controller.ActiveActionChart.ActionName != "WAIT", 10f);
            Log("[MetaCampus] battle skill button 2: " + controller.ActiveActionChart.ActionName);
            await host.Until(() => controller.ActiveActionChart.ActionName == "WAIT", 10f);
            // Quick slot 0 holds the skill the content server put in it (the equipped weapon's first): its action plays.
            var slotSkill = JNetDataCenter.ClientInstance.NetQuickSlots[0]?.SlotElement as JNetData_Skill;
            window.OnClick_QuickSlot(0);
            await host.Until(() => controller.ActiveActionChart.ActionName != "WAIT", 10f);
            Log("[MetaCampus] battle quick slot 0: skill " + slotSkill?.DataInfo_Skill.ActionName + ", action " + controller.ActiveActionChart.ActionName);

            window.OnClick_ToLobby();
            await yes(host);
            await host.Until(() => windows.IsOpends<McWindow_LobbyMain>(), 30f);
            Log("[MetaCampus] returned to " + JScene_Lobby.ClientInstance.name + ", window McWindow_LobbyMain shown True");
        }

        static async Task yes(HostScript host)
        {
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<JWindow_MessageBox>(), 10f);
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            Log("[MetaCampus] asked: " + box.MessageText.text);
            box.OnClick_Yes();
            await host.Frames(1);
        }

        static async Task refused(HostScript host)
        {
            await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<JWindow_MessageBox>(), 10f);
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
            Log("[MetaCampus] refused: " + box.MessageText.text);
            box.OnClick_OK();
        }

        // MetaCampus's field server: McfsServerRoot on --port (else the code's FieldServerPort), its field manager (an
        // McfsFieldManager, the root's SceneManager) with the field templates under FieldPrefabRoot (MetaCampusVillage, MetaCampusBattleField, each a JInstanceFieldScene)
        // and the FieldRoot the copies are made in; the content server answered in-process (McfsVirtualContentServer).
        static Component MetaCampusServer(StartOptions options)
        {
            var prefabRoot = new GameObject("FieldPrefabs");
            var village = new GameObject(DfBase.SceneName_Village);
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>();
            village.transform.SetParent(prefabRoot.transform, false);

            // The battle field the client's village portal leads to (a field that is no village).
            var battleField = new GameObject(McBattleField);
            battleField.SetActive(false);
            battleField.AddComponent<JInstanceFieldScene>();
            battleField.transform.SetParent(prefabRoot.transform, false);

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
