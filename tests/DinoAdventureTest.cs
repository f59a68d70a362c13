using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoAdventure;
using Zensator.Network;

namespace Tests
{
    // DinoAdventure's client (the DinoAdventure start: DaRoot, its lobby and windows, DaVirtualContentServer, the virtual
    // field server) and its field server (DinoAdventureServer: DafsServerRoot).
    public class DinoAdventureTest : IDisposable
    {
        // The saved login lives in PlayerPrefs, in the user's data folder: each test has its own, for the programs it
        // starts too (other tests, and other programs on the machine, save theirs meanwhile).
        readonly string _data = Path.Combine(Path.GetTempPath(), "DinoAdventureTest-" + Guid.NewGuid().ToString("N"));
        readonly string _dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public DinoAdventureTest()
        {
            reset();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _data);
            PlayerPrefs.filePath = Path.Combine(_data, "Zensator", "PlayerPrefs.json");
        }

        public void Dispose()
        {
            // The root preloads its two icons without being awaited; one still loading would come back into the next
            // test and add its icon there a second time.
            if (DaRoot.Instance != null)
                Frames.RunUntil(() => DaAssetManager._icons.Count == 2);
            EngineLoop.Reset();
            // The village window's global events outlive it (the engine's RegisterGlobalEvent keeps a handler whose
            // autoRemove is Disable); its objects are gone now, so the events' handlers go too.
            JEventHandler.UnregisterEvent(JGameEvents.OnUpdateFieldUI);
            JEventHandler.UnregisterEvent(JGameEvents.OnFieldLoadComplete);
            reset();
            PlayerPrefs.filePath = null;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
        }

        // The virtual content servers keep their test data in static lists that each new one appends to, the window
        // prefabs JAssetManager keeps went with the frame loop's objects, the tables load on top of those loaded before
        // and DaRoot sets the project, the window path and the equipment prefabs: all are dropped or set back to their
        // defaults.
        static void reset()
        {
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JGameBase.UsingEquipItemPrefab = true;
            JWindow_base.GuiPath = null;
            JGameDataInfoManager.Instance?.Clear();
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            DaAssetManager._icons.Clear();
            // The window manager (a plain singleton) keeps the load of each window type it made, done or not, and hands it
            // out again: the windows of the test before are gone, so a new manager is made.
            typeof(JSingleton<JWindowManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        // The shown window of type T, or null.
        static T window<T>() where T : JWindow_base
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        static string shownMessage()
        {
            var box = window<JWindow_MessageBox>();
            return box != null && box.IsActive && box.MessageText.text != "" ? box.MessageText.text : null;
        }

        // The village window, once the logged-in player's avatar stands in the village.
        static DaWindow_Village inVillage(SceneRun run)
        {
            DaWindow_Village village = null;
            until(run, () => (village = window<DaWindow_Village>()) != null && JGameNetClient.MyAvatar != null);
            return village;
        }

        static void until(SceneRun run, Func<bool> done, int seconds = 60)
        {
            try
            {
                Frames.RunUntil(done, seconds);
            }
            catch (TimeoutException)
            {
throw new TimeoutException("the client did not get there:\n" + run.Output);
            }
        }

        // The root wakes with DinoAdventure's table loaded and the lobby opens its login window.
        [Fact]
        public void StartsWithItsDataAndTheLoginWindow()
        {
            using var run = new SceneRun("DinoAdventure");
            Frames.RunUntil(() => run.Output.Contains("[DinoAdventure] window DaWindow_LobbyLogin opened"), 60);

            Assert.Contains("[DinoAdventure] data: DinoAdventure, avatars 21000001 21000002", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // An empty ID or password is refused with its message.
        [Fact]
        public void LoginRefusesAnEmptyIdOrPassword()
        {
            using var run = new SceneRun("DinoAdventure");
            DaWindow_LobbyLogin login = null;
            until(run, () => (login = window<DaWindow_LobbyLogin>()) != null);
            foreach (var (id, password, refusal) in new[] { ("", "rex", "Please Enter UserID."), ("dino", "", "Please Enter A Password.") })
            {
                login.LoginSetting.Input_LoginID.text = id;
                login.LoginSetting.Input_Password.text = password;
                login.OnClick_Login();
                until(run, () => shownMessage() != null);
                Assert.Equal(refusal, shownMessage());
                window<JWindow_MessageBox>().OnClick_OK();
                Frames.RunUntil(() => shownMessage() == null);
            }
            Assert.Equal("", PlayerPrefs.GetString("LoginUserID", ""));
            Assert.True(login.IsActive);
        }

        // An ID and password log in through DaVirtualContentServer and enter the village (its window opens, the player's
        // avatar is in the field); the next start's login window offers the saved login.
        [Fact]
        public void LogsInEntersTheVillageAndTheLoginIsOfferedNextTime()
        {
            using (var first = new StartProcess("DinoAdventure", "--login", "dino:rex"))
            {
                var line = first.WaitFor("[DinoAdventure] logged in as ", 60);
                Assert.Matches(@"logged in as dino, window DaWindow_Village opened in DinoAdventureVillage, my avatar Test Hero#\d+ \(JAvatar\)", line);
            }
            using var next = new StartProcess("DinoAdventure");
            Assert.Contains("saved login \"dino\"", next.WaitFor("[DinoAdventure] window DaWindow_LobbyLogin opened", 60));
        }

        // Sign-up needs a grade of 3-6, a class of 1-100 and matching passwords; each slip is refused with its message and
        // nothing is asked of the content server. Then a right one signs up in the school class the server gives, saves the login and
        // opens the lobby window with its avatar creation window.
        [Fact]
        public void SignUpRefusesAGradeOrClassOutOfRangeAndPasswordsThatDiffer()
        {
            using var run = new SceneRun("DinoAdventure");
            DaWindow_LobbyLogin login = null;
            until(run, () => (login = window<DaWindow_LobbyLogin>()) != null);
            var form = login.SignUpSetting;
            form.School.text = "Dino School";
            form.Name.text = "Rex";
            form.LoginID.text = "rex";
            form.Password.text = "roar";
            form.Password2.text = "roar";

            foreach (var (grade, class1, password2, refusal) in new[] { ("2", "1", "roar", "Please Enter grade."), ("7", "1", "roar", "Please Enter grade."),
                ("3", "0", "roar", "Please Enter class."), ("6", "101", "roar", "Please Enter class."), ("4", "2", "roars", "Check Password Confirm.") })
            {
                form.Grade.text = grade;
                form.Class1.text = class1;
                form.Password2.text = password2;
                login.OnClick_SignUp();
                until(run, () => shownMessage() != null);
                Assert.Equal(refusal, shownMessage());
                window<JWindow_MessageBox>().OnClick_OK();
                Frames.RunUntil(() => shownMessage() == null);
            }

            Assert.Equal("", PlayerPrefs.GetString("LoginUserID", ""));

            form.Password2.text = "roar";
            login.OnClick_SignUp();
            until(run, () => window<DaWindow_AvatarCreation>() != null);
            var user = JNetDataCenter.ClientInstance.NetUser;
            // DaVirtualContentServer puts every school in class 1.
            Assert.Equal(("rex", "Rex", 1L), (user.LoginID, user.Name, user.SchoolClassID));
            Assert.Equal(("rex", "roar"), (PlayerPrefs.GetString("LoginUserID", ""), PlayerPrefs.GetString("LoginUserPW", "")));
            Assert.True(window<DaWindow_LobbyMain>().IsActive);
            Assert.False(login.IsActive);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // After sign-up the lobby window's avatar creation window previews the first avatar (RedKnight); the player picks
        // the second (Woman), names it and creates it, and enters the village with it.
        [Fact]
        public void AvatarCreatedAfterSignUpEntersTheVillage()
        {
            using var run = new SceneRun("DinoAdventure");
            DaWindow_LobbyLogin login = null;
            until(run, () => (login = window<DaWindow_LobbyLogin>()) != null);
            var form = login.SignUpSetting;
            (form.School.text, form.Grade.text, form.Class1.text, form.Name.text) = ("Dino School", "5", "3", "Tricia");
            (form.LoginID.text, form.Password.text, form.Password2.text) = ("tricia", "horns", "horns");
            login.OnClick_SignUp();
            DaWindow_AvatarCreation creation = null;
            until(run, () => (creation = window<DaWindow_AvatarCreation>()) != null && JScene_Lobby.ClientInstance.LobbyAvatar != null);
            Assert.Equal(DaBase.AvatarKey_RedKnight, JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey);

            creation.OnClick_SelectAvatar(1);
            until(run, () => JScene_Lobby.ClientInstance.LobbyAvatar != null && JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey == DaBase.AvatarKey_Woman);
            creation.Setting.Name.text = "Tricera";
            creation.OnClick_CreateAvatar();
            until(run, () => window<DaWindow_Village>() != null && JGameNetClient.MyAvatar != null);

            var mine = JNetDataCenter.ClientInstance.NetMyAvatar;
            Assert.Equal(("Tricera", DaBase.AvatarKey_Woman), (mine.Name, mine.AvatarKey));
            Assert.Equal(JNetDataCenter.ClientInstance.NetUser.ActiveAvatarID, mine.AvatarID);
            Assert.Equal((DaBase.SceneName_Village, DaBase.AvatarKey_Woman), (JGameNetClient.GameInstance.MyNetScene.UnitySceneName, JGameNetClient.MyAvatar.AvatarKey));
            Assert.Null(window<DaWindow_AvatarCreation>());
            Assert.DoesNotContain("Exception", run.Output);
        }

        // The village window shows the player's name, level, HP and experience and gold; no guard stands in a slot and the
        // quest menu lists the table's missions and achievements, under way for every player. The on-screen joystick pushed up runs the avatar forward and letting go stops it; the attack
        // button attacks; each menu button opens its window.
        [Fact]
        public void VillageWindowShowsThePlayerItsStickAndButtonsDriveTheAvatarAndOpenTheWindows()
        {
            using var run = new SceneRun("DinoAdventure", "--login", "dino:rex");
            var village = inVillage(run);
            var info = village.BaseInfo;
            Assert.Equal(("Test Hero", "1", "1000"), (info.Name.text, info.Level.text, info.Gold.text));
            Assert.Equal((1f, 0f), (info.HpSlider.fillAmount, info.ExpSlider.fillAmount));
            Assert.False(village.Dinosaurs[0].Root.activeSelf || village.Dinosaurs[1].Root.activeSelf);
            Assert.Equal(new[] { "Find the nest", "Dino friend" }, JWindow_base.GetListItems<DaListItem_FieldQuestMenu>(village.QuestMenu.ListViewRoot).Select(q => q.Title.text));

            var avatar = JGameNetClient.MyAvatar;
            string chart() => avatar.ActionScriptController.ActiveActionChart?.ActionName;
            Assert.Same(village.Command.VirtualJoystick, avatar.PlayerInput.VirtualJoystick);
            var start = avatar.Position;
            village.Command.VirtualJoystick.Move(new Vector2(0, 1));
            until(run, () => chart() == "RUN" && avatar.Position.z > start.z + 1f);
            village.Command.VirtualJoystick.Release();
            until(run, () => chart() == "WAIT");
            village.OnClick_Attack();
            until(run, () => chart() == "ATTACK");

            foreach (var (open, shown) in new (Action, Func<JWindow_base>)[] {
                (village.OnClick_Inventory, window<DaWindow_Inventory>), (village.OnClick_Store, window<DaWindow_Store>),
                (village.OnClick_Mail, window<DaWindow_MailBox>), (village.OnClick_Friend, window<DaWindow_Friend>),
                (village.OnClick_GameSetting, window<DaWindow_GameSetting>), (village.OnClick_DinoBook, window<DaWindow_DinoBook>),
                (village.OnClick_BattleSetting, window<DaWindow_DinoManagement>), (village.OnClick_Guild, window<DaWindow_Guild>) })
            {
                open();
                until(run, () => shown() != null && shown().IsActive);
            }
        }

        // The settings window (from the village's menu) shows the player's info, applies changed game settings to the
        // user's and shows the learning bars; the root's key 6 gives 30 experience and key 5 the player's own death, whose
        // box's OK takes the player back to the village.
        [Fact]
        public void SettingsWindowAndTheRootsKeys5And6()
        {
            using var run = new SceneRun("DinoAdventure", "--login", "dino:rex");
            var village = inVillage(run);
            village.OnClick_GameSetting();
            DaWindow_GameSetting setting = null;
            until(run, () => (setting = window<DaWindow_GameSetting>()) != null);
            Assert.Equal(new[] { "Test Hero", "1/100", "0/700", "0%" }, setting.UserInfo.Infos.Select(t => t.text));

            setting.OnTab(DaWindow_GameSetting.eTab.GameSetting);
            var options = setting.GameSetting;
            Assert.True(options.GraphicOptions[0].isOn);
            (options.BGMSlider.value, options.EffectSlider.value, options.Vibration.isOn) = (0.4f, 0.7f, true);
            (options.GraphicOptions[0].isOn, options.GraphicOptions[2].isOn) = (false, true);
            setting.ApplyGameSetting();
            var saved = JNetDataCenter.ClientInstance.NetGameSetting;
            Assert.Equal((0.4f, 0.7f, true, 2), (saved.BgmVolumn, saved.EffectVolumn, saved.UsingVibration, saved.GraphicQuality));

            setting.OnTab(DaWindow_GameSetting.eTab.Learning);
            Assert.All(setting.Learning.ValueTexts1.Concat(setting.Learning.ValueTexts2), t => Assert.Equal("0/100", t.text));
            setting.CloseWindow();

            void press(KeyCode key)
            {
                Input.SetKey(key, true);
                EngineLoop.Step();
                Input.SetKey(key, false);
                EngineLoop.Step();
            }
            var netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;
            press(KeyCode.Alpha6);
            Assert.Equal(30, netAvatar.Exp);
            var before = JGameNetClient.MyAvatar;
            press(KeyCode.Alpha5);
            until(run, () => shownMessage() != null);
            Assert.Equal("마을로 복귀합니다.", shownMessage());
            window<JWindow_MessageBox>().OnClick_OK();
            until(run, () => JGameNetClient.MyAvatar != null && JGameNetClient.MyAvatar != before && window<DaWindow_Village>() != null);
            Assert.Equal(DaBase.SceneName_Village, JGameNetClient.GameInstance.MyNetScene.UnitySceneName);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // The village's portal leads to the battle field, whose window shows the player's name and HP; the attack button
        // attacks, and "return" asks first and then takes the player to the lobby, whose window shows the player's avatar.
        [Fact]
        public void BattleFieldWindowShowsThePlayerAttacksAndReturnsToTheLobby()
        {
            using var run = new SceneRun("DinoAdventure", "--login", "dino:rex");
            var village = inVillage(run);
            village.Command.VirtualJoystick.Move(new Vector2(0, 1));
            DaWindow_BattleField battle = null;
            until(run, () => (battle = window<DaWindow_BattleField>()) != null && JGameNetClient.MyAvatar != null && JFieldScene.ClientInstance.name == "DinoAdventureBattleField");
            village.Command.VirtualJoystick.Release();
            Assert.False(village.IsActive);
            var avatar = JGameNetClient.MyAvatar;
            until(run, () => battle.AvatarInfos[0].Name.text == "Test Hero");
            Assert.Equal(1f, battle.AvatarInfos[0].HealthBar.fillAmount);

            string chart() => avatar.ActionScriptController.ActiveActionChart?.ActionName;
            until(run, () => chart() == "WAIT");
            battle.OnClick_Attack();
            until(run, () => chart() == "ATTACK");

            battle.OnClick_ToLobby();
            until(run, () => window<JWindow_MessageBox>() != null && window<JWindow_MessageBox>().IsActive);
            Assert.Equal("마을로 복귀합니다", shownMessage());
            window<JWindow_MessageBox>().OnClick_Yes();
            until(run, () => JScene_Lobby.ClientInstance != null && JScene_Lobby.ClientInstance.isActiveAndEnabled && JAppInstance.ClientInstance.MyUser.ActivePawn == null);
            Assert.Equal("DinoAdventureLobby", UnityEngine.SceneManagement.SceneManager.GetSceneByName("DinoAdventureLobby").name);
            until(run, () => window<DaWindow_LobbyMain>() != null && JScene_Lobby.ClientInstance.LobbyAvatar != null);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // DinoAdventureServer (DafsServerRoot) loads DinoAdventure's table; a client with the virtual field server off
        // logs into it over TCP on 127.0.0.1 and enters DinoAdventureVillage there.
        [Fact]
        public void ClientLogsIntoTheFieldServerOverTcpAndEntersTheVillage()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DinoAdventureServer", "--port", port.ToString());
            server.WaitFor("[DinoAdventureServer] ready on port " + port + " (project DinoAdventure)", 60);
            using var client = new StartProcess("DinoAdventure", "--server-port", port.ToString(), "--login", "dino:rex");
            Assert.Contains("window DaWindow_Village opened in DinoAdventureVillage", client.WaitFor("[DinoAdventure] logged in as dino", 60));
            Assert.True(System.Threading.SpinWait.SpinUntil(() => server.Output.Any(l => l.Contains("[Network][C2FS_EnterField]User-dino")), 5000));
        }
    }
}
