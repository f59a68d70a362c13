using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoEcosystem;

namespace Tests
{
    // DinoEcosystem's client (the DinoEcosystem start: DeRoot, its lobby and world scenes, DeVirtualContentServer).
    public class DinoEcosystemTest : IDisposable
    {
        public DinoEcosystemTest()
        {
            reset();
        }

        public void Dispose()
        {
            Frames.Reset();
            reset();
        }

        // DeRoot sets the project and the window path and installs its own table manager (the one every later LoadAll
        // uses); the tables, the virtual content server, the world flags and the time scale are statics too: all are
        // dropped or set back to their defaults.
        static void reset()
        {
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JWindow_base.GuiPath = null;
            JGameDataInfoManager.Instance?.Clear();
            typeof(JDataInfoManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            DeRoot.InGame = false;
            DeRoot.TimeScale = 1f;
        }

        static T window<T>() where T : Component
        {
            var found = UnityEngine.Object.FindObjectOfType<T>();
            return found != null && found.gameObject.activeInHierarchy ? found : null;
        }

        // The root wakes with DinoEcosystem's table (the tiles the ground is made of) and the lobby opens its window.
        [Fact]
        public void StartsWithItsDataAndTheLobbyWindow()
        {
            using var run = new SceneRun("DinoEcosystem");
            Frames.RunUntil(() => run.Output.Contains("[DinoEcosystem] window DeWindow_Lobby opened"), 60);

            Assert.Contains("[DinoEcosystem] data: DinoEcosystem, field objects 101 102 103", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        static string shownMessage()
        {
            var box = JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>();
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

        // An ID and password log in through DeVirtualContentServer and enter the world: its ground is built (grass
        // inside, a wasteland border) and loaded.
        [Fact]
        public void LoginWithIdAndPasswordEntersTheWorld()
        {
            using var run = new SceneRun("DinoEcosystem", "--step", "login dino:rex");
            until(run, () => run.Output.Contains("[DinoEcosystem] login dino: "));

            Assert.Contains("[DinoEcosystem] login dino: in the world as dino, tiles 101x2500, wasteland 2400, units [], energy 50", run.Output);
            Assert.Equal("dino", DeClientInstance.NetMyUser.LoginID);
            Assert.True(DeRoot.InGame);
        }

        // An empty ID, then an empty password, is refused with its message and the lobby stays.
        [Fact]
        public void LoginRefusesAnEmptyIdOrPassword()
        {
            using var run = new SceneRun("DinoEcosystem");
            var client = (DeRoot)run.Root;
            var lobby = client.Scene_Lobby.Setting.Window_Lobby;
            until(run, () => lobby.gameObject.activeInHierarchy);
            foreach (var (id, password, refusal) in new[] { ("", "rex", "Please Enter ID."), ("dino", "", "Please Enter PassWord.") })
            {
                lobby.Setting.InputUserid.text = id;
                lobby.Setting.InputPassword.text = password;
                lobby.OnClick_Login();
                until(run, () => shownMessage() != null);
                Assert.Equal(refusal, shownMessage());
                JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>().OnClick_OK();
                Frames.RunUntil(() => shownMessage() == null);
            }
            Frames.RunUntil(() => false == client.Scene_DinoWorld.gameObject.activeSelf);
            Assert.True(lobby.gameObject.activeInHierarchy);
            Assert.False(DeRoot.InGame);
        }

        class CountingServer : DeVirtualContentServer
        {
            public int Logins;

            public override string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
            {
                if (method_name == "Authentication/Login") Logins++;
                return base.OnMessage(httpMethod, method_name, json, parameters);
            }
        }

        // Two taps on login in one frame send one login: the second finds the first's lock taken.
        [Fact]
        public void LoginTappedTwiceLogsInOnce()
        {
            using var run = new SceneRun("DinoEcosystem");
            var client = (DeRoot)run.Root;
            var lobby = client.Scene_Lobby.Setting.Window_Lobby;
            until(run, () => lobby.gameObject.activeInHierarchy);
            var server = new CountingServer();
            Zensator.Network.JBestWebRequest.CustomWebMessageHandler = server;
            lobby.Setting.InputUserid.text = "dino";
            lobby.Setting.InputPassword.text = "rex";
            lobby.OnClick_Login();
            lobby.OnClick_Login();
            until(run, () => DeRoot.InGame && DeSaveLoadManager.Instance.IsLoaded);

            Assert.Equal(1, server.Logins);
        }

        // Sign-up with school, grade, class and e-mail: DeVirtualContentServer gives the school's class and makes the
        // user; the login fields hold the new ID and password and the sign-up popup closes.
        [Fact]
        public void SignUpWithSchoolGradeClassAndEmailFillsTheLogin()
        {
            using var run = new SceneRun("DinoEcosystem", "--step", "signup Dino School,3,2,rex@school.kr,rex,roar");
            until(run, () => run.Output.Contains("[DinoEcosystem] sign-up rex: "));

            Assert.Contains("[DinoEcosystem] sign-up rex: login fields \"rex\", sign-up popup False, message none", run.Output);
            var user = DeClientInstance.NetMyUser;
            Assert.Equal(("rex", "rex@school.kr", DeVirtualContentServer.SchoolClassID), (user.LoginID, user.EMail, user.SchoolClassID));
        }

        // A grade out of 1-6, a class out of 1-100 and passwords that differ are each refused with their message, and
        // the sign-up popup stays open.
        [Fact]
        public void SignUpRefusesAGradeOrClassOutOfRangeAndPasswordsThatDiffer()
        {
            using var run = new SceneRun("DinoEcosystem");
            var lobby = ((DeRoot)run.Root).Scene_Lobby.Setting.Window_Lobby;
            until(run, () => lobby.gameObject.activeInHierarchy);
            lobby.OnClick_OpenSignUp();
            var form = lobby.SignUpSetting;
            form.InputSchool.text = "Dino School";
            form.InputName.text = form.InputUserid.text = "rex";
            form.InputEmail.text = "rex@school.kr";
            form.InputPassword.text = "roar";
            foreach (var (grade, class1, password2, refusal) in new[] { ("0", "1", "roar", "Please Enter grade."), ("7", "1", "roar", "Please Enter grade."),
                ("3", "0", "roar", "Please Enter class."), ("6", "101", "roar", "Please Enter class."), ("4", "2", "roars", "Check Password Confirm.") })
            {
                form.InputGrade.text = grade;
                form.InputClass.text = class1;
                form.InputPasswordValid.text = password2;
                lobby.OnClick_SignUp();
                until(run, () => shownMessage() != null);
                Assert.Equal(refusal, shownMessage());
                JSingleton<JWindowManager>.Instance.FindWindow<JWindow_MessageBox>().OnClick_OK();
                Frames.RunUntil(() => shownMessage() == null);
            }
            Assert.True(lobby.Setting.PopupRoots[(int)DeWindow_Lobby.ePopupType.SignUp].activeSelf);
            Assert.Equal("", lobby.Setting.InputUserid.text);
        }

        // Started without the portal's launch link, DeepLinkManager has no launch id: its popup asks for the right way in,
        // and its OK quits.
        [Fact]
        public void WithoutALaunchLinkThePopupAsksForItAndQuits()
        {
            using var run = new SceneRun("DinoEcosystem");
            until(run, () => run.Output.Contains("[DinoEcosystem] school portal at "));

            Assert.Contains("launch id YOUR_UUID, popup \"로그인이 필요한 서비스입니다. 올바른 방법으로 실행해 주세요\"", run.Output);
            UnityEngine.Object.FindObjectOfType<PopupManager>().ConfirmButton();
            run.UntilQuit(10);
        }

        // Quit in the lobby ends the program.
        [Fact]
        public void QuitEndsTheProgram()
        {
            using var run = new SceneRun("DinoEcosystem", "--step", "quit");
            run.UntilQuit(60);
            Assert.Contains("[DinoEcosystem] quit", run.Output);
        }

        // Started from the portal's launch link, "game start" logs in through the school portal stand-in (its first time
        // in the game) and enters the world; the player skips the tutorial, raises a grass tile (one energy spent) and
        // leaves the app: the world is saved to Save.dat and uploaded to the portal. The next start from the link logs in
        // again (not the first time), downloads the save and restores the world as it was left (the raised tile, the
        // energy, the tutorial done, the avatar's place).
        [Fact]
        public void GameStartLogsInThroughThePortalAndTheNextStartRestoresTheSave()
        {
            string portal = Path.Combine(Path.GetTempPath(), "deco-portal-" + Guid.NewGuid().ToString("N"));
            string link = "dinoecosystem://launch?uuid=" + Guid.NewGuid().ToString("N");
            try
            {
                string left;
                using (var first = new StartProcess("DinoEcosystem", "--portal-data", portal, "--link", link, "--step", "start", "--step", "play", "--step", "paint 101", "--step", "leave"))
                {
                    Assert.Contains("first login True", first.WaitFor("[DinoEcosystem] game start: portal login", 60));
                    left = first.WaitFor("[DinoEcosystem] left: ", 90);
                }
                Assert.Contains("tiles 101x2501, wasteland 2400, units [], energy 49, quests done [], tutorials done 1", left);
                Assert.Contains("uploaded to the portal True", left);
                Assert.Matches(@"Save\.dat \d+ bytes", left);
                var upload = Directory.GetFiles(portal, "save-21-*.dat").Single();
                Assert.True(new FileInfo(upload).Length > 0);

                using var next = new StartProcess("DinoEcosystem", "--portal-data", portal, "--link", link, "--step", "start");
                Assert.Contains("first login False", next.WaitFor("[DinoEcosystem] game start: portal login", 60));
                var restored = next.WaitFor("[DinoEcosystem] game start: in the world", 90);
                Assert.EndsWith(left.Substring("[DinoEcosystem] left: ".Length).Split(';')[0], restored);
            }
            finally
            {
                if (Directory.Exists(portal)) Directory.Delete(portal, true);
            }
        }
    }
}
