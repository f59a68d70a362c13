using System;
using System.IO;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Tests
{
    // The JOne client (start JOne: JoRoot with its virtual content server, single mode): the root wakes, loads JOne's
    // workbook and the lobby scene opens the login window, where the player logs in (--login ID:PASSWORD)
    // or signs up (--signup ID:PASSWORD), then picks a character (--character KEY) that enters the field.
    public class JOneTest : IDisposable
    {
        readonly eProjectName _projectName = JGameBase.ProjectName;
        readonly string _guiPath = JWindow_base.GuiPath;
        readonly string _prefs = PlayerPrefs.filePath;

        public JOneTest()
        {
            reset();
            // The saved login is the test's own.
            PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "JOneTest-" + Guid.NewGuid().ToString("N") + ".json");
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            reset();
            File.Delete(PlayerPrefs.filePath);
            PlayerPrefs.filePath = _prefs;
            // JoRoot points the shared statics at JOne; the other tests' games are the default one.
            JGameBase.ProjectName = _projectName;
            JWindow_base.GuiPath = _guiPath;
            JGameDataInfoManager.Instance?.Clear();
        }

        // The static virtual content server and its test data, the tables and the cached window prefabs are dropped.
        static void reset()
        {
            JAssetManager.ReleaseCachingAssets();
            JGameDataInfoManager.Instance?.Clear();
            Frames.ResetVirtualContentServer();
        }

        [Fact]
        public void LoginWithIdAndPasswordOpensTheServerSelection()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret").UntilQuit(60);
            Assert.Contains("[DataInfo]Loaded", run.Output);
            Assert.Contains("JOneDataTable.xlsx", run.Output);
            Assert.Contains("[JOne] JWindow_LobbyLogin open", run.Output);
            Assert.Contains("[JOne] logged in as tester: server selection open", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("tester", PlayerPrefs.GetString("LoginUserID", ""));
        }

        [Fact]
        public void LoginWithoutPasswordIsRefusedWithItsMessage()
        {
            using var run = new SceneRun("JOne", "--login", "tester:").UntilQuit(60);
            Assert.Contains("[JOne] message: Please Enter A Password.", run.Output);
            Assert.DoesNotContain("logged in", run.Output);
        }

        // The engine answers a sign-up with "" (no error); the new user is signed in, saved and the lobby opens.
        [Fact]
        public void SignUpOpensTheLobbyAndSavesTheLogin()
        {
            using var run = new SceneRun("JOne", "--signup", "newbie:pw1").UntilQuit(60);
            Assert.Contains("[JOne] signed up as newbie: lobby open", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("newbie", PlayerPrefs.GetString("LoginUserID", ""));
        }

        // Single mode (the virtual field server): any server, the lobby, the character 21000002 is picked and enters the
        // field GameSetting.StartFieldName with that avatar.
        [Fact]
        public void PickingACharacterEntersTheFieldWithIt()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002").UntilQuit(90);
            Assert.Contains("[JOne] JWindow_LobbyMain open", run.Output);
            Assert.Contains("[JOne] entered field Test_InstanceField (scene Test_InstanceField) with avatar 21000002", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // Through the FieldServer over TCP (--server-port): the character enters the server's field with it.
        [Fact]
        public void PickingACharacterEntersTheFieldServersField()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("FieldServer", "--port", port.ToString());
            server.WaitFor("[FieldServer] ready on port " + port, 60);
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--server-port", port.ToString()).UntilQuit(90);
            Assert.Contains("[LoginField] Succeed", run.Output);
            Assert.Contains("[JOne] entered field TestField (scene DinoAdventureVillage) with avatar 21000002", run.Output);
        }

        [Fact]
        public void TheLoginWindowShowsTheSavedLogin()
        {
            PlayerPrefs.SetString("LoginUserID", "saved-user");
            PlayerPrefs.Save();
            using var run = new SceneRun("JOne");
            Frames.RunUntil(() => run.Output.Contains("[JOne] login window"), 60);
            Assert.Contains("[JOne] login window: ID \"saved-user\" (saved)", run.Output);
        }
    }
}
