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
            var contents = SceneContents.Create();
            contents.Add(DfBase.SceneName_Village, () =>
            {
                var village = FieldSceneObjects(DfBase.SceneName_Village);
                village.FieldSetting.Village = true;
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
                else await logIn(host, window, (options.Login ?? "student1,secret").Split(','));
                if (options.Job == "keys") await rootKeys(host);
                else if (options.Job == "village") await village(host);
                else if (options.Job == "mail") await mail(host);
                else if (options.Job == "battle") await battle(host);
                else if (options.Job == "settings") await settings(host);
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

        // count children of a window prefab, each holding a T, named name0, name1...
        static T[] McChildren<T>(Component parent, string name, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => Child<T>(parent, name + i)).ToArray();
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
        // it (yes in the message box), lists the sent mails and reads one, writes a mail (yes) and goes to the sent tab,
        // and removes all the received mails (yes): those holding an item stay.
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

            box.OnTab(McWindow_MailBox.eSubWindowType.Write);
            box.WritePage.Message.text = "See you in the library after class";
            box.OnClick_SendMail();
            await yes(host);
            await host.Until(() => box.CurrentTab == McWindow_MailBox.eSubWindowType.Send, 10f);
            Log("[MetaCampus] wrote a mail, tab " + box.CurrentTab + (windows.IsOpends<JWindow_MessageBox>() ? ", " + windows.FindWindow<JWindow_MessageBox>().MessageText.text : ""));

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

        const string McBattleField = "MetaCampusBattleField";

        // --job battle: from the village the player enters the battle field: its window shows the HP of the player (its
        // guards' bars stay as they are when it has none); the attack, skill and quick-slot buttons act; return (yes)
        // goes back to MetaCampus's lobby, whose lobby window opens.
        static async Task battle(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            await JGameNetClient.EnterFieldAsync(JNetDataCenter.ClientInstance.NetMyAvatarDetail, McBattleField);
            await host.Until(() => windows.IsOpends<McWindow_BattleField>() && JGameNetClient.MyAvatar != null, 30f);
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
            window.OnClick_QuickSlot(0);
            await host.Frames(2);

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
