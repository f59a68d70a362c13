using System;
using System.Linq;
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
        public DinoAdventureTest()
        {
            reset();
            PlayerPrefs.SetString("LoginUserID", "");
            PlayerPrefs.SetString("LoginUserPW", "");
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            reset();
        }

        // The virtual content servers keep their test data in static lists that each new one appends to, the window
        // prefabs JAssetManager keeps went with the frame loop's objects, the tables load on top of those loaded before
        // and DaRoot sets the project, the window path and the equipment prefabs: all are dropped or set back to their
        // defaults. A test starts with no saved login.
        static void reset()
        {
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JGameBase.UsingEquipItemPrefab = true;
            JWindow_base.GuiPath = null;
            JGameDataInfoManager.Instance?.Clear();
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            DaAssetManager._icons.Clear();
        }

        // The shown window of type T, or null (also while objects are being made off the main thread, which an avatar
        // load does: the next frame looks again).
        static T window<T>() where T : JWindow_base
        {
            try
            {
                return UnityEngine.Object.FindObjectOfType<T>();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        static string shownMessage()
        {
            var box = window<JWindow_MessageBox>();
            return box != null && box.IsActive && box.MessageText.text != "" ? box.MessageText.text : null;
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
        // nothing is asked of the content server.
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
