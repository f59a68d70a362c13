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
            // (made now: a data folder that does not exist is passed over, and the programs it starts save in their own.)
            Directory.CreateDirectory(_data);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _data);
            PlayerPrefs.filePath = Path.Combine(_data, "Zensator", "PlayerPrefs.json");
        }

        public void Dispose()
        {
            // The root preloads its two icons without being awaited; one still loading would come back into the next
            // test and add its icon there a second time.
            if (DaRoot.Instance != null)
                Frames.RunUntil(() => DaAssetManager._icons.Count == 2);
            Frames.Reset();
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

        // Runs the DinoAdventure start with args until it prints last (or an exception): what it printed.
        static string printed(string last, params string[] args)
        {
            using var run = new SceneRun(new[] { "DinoAdventure" }.Concat(args).ToArray());
            until(run, () => run.Output.Contains(last) || run.Output.Contains("Exception"), 90);
            Assert.DoesNotContain("Exception", run.Output);
            return run.Output;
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
        // nothing is asked of the content server (no login is saved).
        [Theory]
        [InlineData("Dino School,2,1,Rex,rex,roar,roar", "Please Enter grade.")]
        [InlineData("Dino School,6,101,Rex,rex,roar,roar", "Please Enter class.")]
        [InlineData("Dino School,4,2,Rex,rex,roar,roars", "Check Password Confirm.")]
        public void SignUpRefusesAGradeOrClassOutOfRangeAndPasswordsThatDiffer(string signUp, string refusal)
        {
            var output = printed("[DinoAdventure] sign-up refused", "--signup", signUp);
            Assert.Contains("[DinoAdventure] sign-up refused: " + refusal + ", saved login \"\"", output);
        }

        // A right sign-up joins the school class the server gives (DaVirtualContentServer puts every school in class 1),
        // saves the login and opens the lobby window, whose avatar creation window previews the first avatar (RedKnight);
        // the player picks the second (Woman), names it and creates it, and enters the village with it.
        [Fact]
        public void AvatarCreatedAfterSignUpEntersTheVillage()
        {
            var output = printed("[DinoAdventure] entered ", "--signup", "Dino School,5,3,Tricia,tricia,horns,horns");
            Assert.Contains("[DinoAdventure] signed up tricia (name Tricia, school class 1), saved login tricia/horns, window DaWindow_LobbyMain shown True, login window shown False", output);
            Assert.Contains("[DinoAdventure] avatar creation: preview " + DaBase.AvatarKey_RedKnight, output);
            Assert.Contains("[DinoAdventure] avatar creation: preview " + DaBase.AvatarKey_Woman, output);
            Assert.Contains("[DinoAdventure] entered DinoAdventureVillage with the new avatar tricia (avatar " + DaBase.AvatarKey_Woman + ", active True), my avatar "
                + DaBase.AvatarKey_Woman + ", creation window shown False", output);
        }

        // The village window shows the player's name, level, HP and experience and gold; no guard stands in a slot and the
        // quest menu lists the table's missions and achievements, under way for every player. The on-screen joystick pushed up runs the avatar forward and letting go stops it; the attack
        // button attacks; each menu button opens its window.
        [Fact]
        public void VillageWindowShowsThePlayerItsStickAndButtonsDriveTheAvatarAndOpenTheWindows()
        {
            var output = printed("[DinoAdventure] job village done", "--login", "dino:rex", "--job", "village");
            Assert.Contains("[DinoAdventure] village window: name Test Hero, level 1, HP 1, exp 0, gold 1000, guard slots -/-, quest menu Find the nest, Dino friend", output);
            Assert.Matches(@"\[DinoAdventure\] stick up \(my avatar's stick True\): RUN, moved forward 1\.\d", output);
            Assert.Contains("[DinoAdventure] stick let go: WAIT", output);
            Assert.Contains("[DinoAdventure] attack button: ATTACK", output);
            foreach (var window in new[] { "inventory: DaWindow_Inventory", "store: DaWindow_Store", "mail: DaWindow_MailBox", "friends: DaWindow_Friend",
                "settings: DaWindow_GameSetting", "dino book: DaWindow_DinoBook", "dinos: DaWindow_DinoManagement", "guild: DaWindow_Guild" })
                Assert.Contains("[DinoAdventure] menu " + window + " shown", output);
        }

        // The settings window (from the village's menu) shows the player's info, applies changed game settings to the
        // user's and shows the learning bars; the root's key 6 gives 30 experience and key 5 the player's own death, whose
        // box's OK takes the player back to the village.
        [Fact]
        public void SettingsWindowAndTheRootsKeys5And6()
        {
            var output = printed("[DinoAdventure] job settings done", "--login", "dino:rex", "--job", "settings");
            Assert.Contains("[DinoAdventure] settings user info: Test Hero | 1/100 | 0/700 | 0%", output);
            Assert.Contains("[DinoAdventure] settings game: graphic options True/False/False", output);
            Assert.Contains("[DinoAdventure] settings applied: music 0.4, effects 0.7, vibration True, graphic option 2", output);
            Assert.Contains("[DinoAdventure] settings learning: " + string.Join(" ", Enumerable.Repeat("0/100", 6)) + "; " + string.Join(" ", Enumerable.Repeat("0/100", 6)), output);
            Assert.Contains("[DinoAdventure] key 6: experience 0 -> 30", output);
            Assert.Contains("[DinoAdventure] key 5: 마을로 복귀합니다.", output);
            Assert.Contains("[DinoAdventure] back in DinoAdventureVillage with a new avatar object, window DaWindow_Village shown True", output);
        }

        // The village's portal leads to the battle field, whose window shows the player's name and HP (no guards); the
        // attack button attacks, and "return" asks first and then takes the player to the lobby, whose window shows the
        // player's avatar.
        [Fact]
        public void BattleFieldWindowShowsThePlayerAttacksAndReturnsToTheLobby()
        {
            var output = printed("[DinoAdventure] job battle done", "--login", "dino:rex", "--job", "battle");
            Assert.Contains("[DinoAdventure] battle field: DinoAdventureBattleField, village window shown False, me Test Hero HP 1, guards -/-", output);
            Assert.Contains("[DinoAdventure] battle attack button: ATTACK", output);
            Assert.Contains("[DinoAdventure] return: 마을로 복귀합니다", output);
            Assert.Contains("[DinoAdventure] back in DinoAdventureLobby (loaded True), lobby window shown True, lobby avatar " + DaBase.AvatarKey_RedKnight + ", my avatar in a field False", output);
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
