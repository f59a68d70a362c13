using System;
using System.IO;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Game.MetaCampus;
using Zensator.Network;

namespace Tests
{
    // MetaCampus's client (the MetaCampus start: McRoot with the lobby scene, McVirtualContentServer, the virtual field
    // server) and its field server (MetaCampusServer: McfsServerRoot).
    public class MetaCampusTest : IDisposable
    {
        readonly string _prefs = Path.Combine(Path.GetTempPath(), "MetaCampusTest-" + Guid.NewGuid().ToString("N") + ".json");

        // McRoot sets these for the whole program; the other tests read the generic layer's.
        readonly string _guiPath = JWindow_base.GuiPath;
        readonly bool _usingEquipItemPrefab = JGameBase.UsingEquipItemPrefab;

        public MetaCampusTest()
        {
            reset();
            PlayerPrefs.filePath = _prefs;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            reset();
            PlayerPrefs.filePath = null;
            File.Delete(_prefs);
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JWindow_base.GuiPath = _guiPath;
            JGameBase.UsingEquipItemPrefab = _usingEquipItemPrefab;
        }

        // The content server is static with static test data that each new one appends to; the cached window prefabs
        // went with the frame loop's objects, and so did the root's preloaded icons.
        static void reset()
        {
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            McAssetManager._icons.Clear();
            // The root and the village window register these with autoRemove Disable (or none), which JObject never
            // records, so their handlers outlive the objects.
            foreach (var name in new[] { JGameEvents.OnAvatar_Dead, JGameEvents.OnFieldLoadComplete, JGameEvents.OnUpdateFieldUI, "OnNetEvent_Talk" })
                JEventHandler.UnregisterEvent(name);
        }

        static string run(params string[] args)
        {
            using var scene = new SceneRun(args);
            try
            {
                scene.UntilQuit(60);
            }
            catch (TimeoutException)
            {
                throw new TimeoutException("the client did not get there:\n" + scene.Output);
            }
            return scene.Output;
        }

        // The root wakes with MetaCampus's table and window path and the lobby opens the login window; an empty ID and
        // an empty password are refused with their messages; the login enters the village with the village window; the
        // next start offers the saved login.
        [Fact]
        public void LoginIsCheckedEntersTheVillageAndIsOfferedNextTime()
        {
            var first = run("MetaCampus", "--login", "student7,pw7");
            Assert.Contains("51. MetaCampus/01. DataInfo/MetaCampusTable.xlsx", first);
            Assert.Contains("[MetaCampus] project MetaCampus, window path Assets/Data/51. MetaCampus/15. Gui/Prefabs, avatars in the table ", first);
            Assert.Contains(", window McWindow_LobbyLogin shown True", first);
            Assert.Contains("[MetaCampus] saved login offered: \"\"", first);
            Assert.Contains("[MetaCampus] refused: Please Enter UserID.", first);
            Assert.Contains("[MetaCampus] refused: Please Enter A Password.", first);
            // (The avatar's name is its table row's: the tables of the games loaded before in this process stay loaded.)
            Assert.Matches(@"\[MetaCampus\] entered MetaCampusVillage as [\w ]+ \(avatar 22000110\) of student7, window McWindow_Village shown True, saved login ""student7""", first);
            Assert.DoesNotContain("Exception", first);

            EngineLoop.Reset();
            reset();
            var second = run("MetaCampus", "--login", "student8,pw8");
            Assert.Contains("[MetaCampus] saved login offered: \"student7\"", second);
            Assert.Contains("saved login \"student8\"", second);
            Assert.DoesNotContain("Exception", second);
        }

        // Sign-up refuses a grade out of 3-6, a class out of 1-100 and passwords that differ, each with its message; then
        // it joins the school class, makes the colleagues (the guards from ColleagueStart up to Max) and opens the lobby.
        [Fact]
        public void SignUpChecksGradeClassAndPasswordsThenOpensTheLobby()
        {
            var output = run("MetaCampus", "--job", "signup");
            Assert.Contains("[MetaCampus] sign up grade 2 class 1 passwords pw/pw\n[MessageBox]Please Enter grade.\n", output);
            Assert.Contains("[MetaCampus] sign up grade 3 class 101 passwords pw/pw\n[MessageBox]Please Enter class.\n", output);
            Assert.Contains("[MetaCampus] sign up grade 6 class 100 passwords pw/other\n[MessageBox]Check Password Confirm.\n", output);
            Assert.Contains("[MetaCampus] signed up newstudent in school class 1, guards 22000210,22000220,22000230,22000240,22000250, window McWindow_LobbyMain shown True", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The lobby window opens the avatar creation window with the first avatar's preview; choosing the second changes
        // the preview, and creating it enters the village with it.
        [Fact]
        public void AvatarCreationEntersTheVillageWithTheNewAvatar()
        {
            var output = run("MetaCampus", "--job", "create");
            Assert.Contains("[MetaCampus] creation window shown True, preview 22000110", output);
            Assert.Contains("[MetaCampus] preview 22000120", output);
            Assert.Contains("[MetaCampus] entered MetaCampusVillage with the new avatar Newbie (avatar 22000120), creation window shown False", output);
            Assert.DoesNotContain("Exception", output);
        }

        // In the village key 6 gives 30 experience and key 5 the player's own death: its message box, whose OK enters the
        // village again (the PC controller of the player's avatar is the one IsMyAvatar asks for).
        [Fact]
        public void RootKeysGiveExperienceAndReturnToTheVillage()
        {
            var output = run("MetaCampus", "--job", "keys");
            Assert.Contains("[MetaCampus] key 6: experience 0 -> 30, level 1", output);
            Assert.Contains("[MetaCampus] key 5: 마을로 복귀합니다.", output);
            Assert.Contains("[MetaCampus] back in MetaCampusVillage with a new avatar object, window McWindow_Village shown True", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The village window shows the player's name, level, full HP, experience, gold and diamonds, empty guard slots and
        // the quest menu; the joystick runs the avatar forward and the minimap icon follows; the attack button plays the
        // attack and the skill buttons the skills of the fixed slots; the menu buttons open the other windows.
        [Fact]
        public void VillageWindowShowsThePlayerAndItsButtonsDriveTheAvatar()
        {
            var output = run("MetaCampus", "--job", "village", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] village: name Warrior, level 1, HP 1, experience 0, gold 1000, diamonds 100, guard slots -,-", output);
            Assert.Contains("[MetaCampus] quest menu open True, no-quest message True: ", output);
            Assert.Contains("[MetaCampus] joystick up: RUN, moved True, minimap icon from (125.00, 125.00) up True", output);
            Assert.Contains("[MetaCampus] attack button: ATTACK", output);
            for (int i = 1; i <= 3; i++)
                Assert.Contains("[MetaCampus] skill button " + i + ": Shot0" + i, output);
            foreach (var name in new[] { "Inventory", "Store", "MailBox", "Friend", "Mission", "Colleague", "GameSetting" })
                Assert.Contains("[MetaCampus] menu button opened McWindow_" + name, output);
            Assert.DoesNotContain("Exception", output);
        }

        // The mailbox lists the received mails; one is read (marked read) and removed after its question; the sent tab lists
        // the player's sent mail (it listed nothing before); a written mail is sent after its question and the sent tab
        // shows; removing all keeps only the mail that holds an item.
        [Fact]
        public void MailboxListsReadsRemovesAndSendsMail()
        {
            var output = run("MetaCampus", "--job", "mail", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] received mails: TestUser1: 안녕~ | TestUser2: 헬로우~ | TestUser3: 아이템~", output);
            Assert.Contains("[MetaCampus] read: title Title, from TestUser2, message 헬로우~, read True", output);
            Assert.Contains("[MetaCampus] asked: 선택한 메일을 삭제 하시겠습니까?\n[MetaCampus] removed one: TestUser1: 안녕~ | TestUser3: 아이템~", output);
            Assert.Contains("[MetaCampus] sent mails (tab shown True): test1: 안녕~", output);
            Assert.Contains("[MetaCampus] read sent: title Title", output);
            Assert.Contains("[MetaCampus] asked: 메일을 보내시겠습니까?\n[MetaCampus] wrote a mail, tab Send\n", output);
            Assert.Contains("[MetaCampus] remove all asked True", output);
            Assert.Contains("[MetaCampus] removed all: the mails left hold items: TestUser3: 아이템~ (items 1)", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The battle field (a field that is not a village) opens the battle window with the player's HP bar; its attack
        // and skill buttons act; return asks and goes back to MetaCampus's own lobby (it went to DinoAdventureLobby, an
        // empty scene here), whose lobby window opens (the lobby is there for its avatar creation as it opens).
        [Fact]
        public void BattleFieldWindowActsAndReturnsToTheLobby()
        {
            var output = run("MetaCampus", "--job", "battle", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] battle field MetaCampusBattleField, village window shown False, bars: Warrior 1, ", output);
            Assert.Contains("[MetaCampus] battle attack button: ATTACK", output);
            Assert.Contains("[MetaCampus] battle skill button 2: Shot02", output);
            Assert.Contains("[MetaCampus] asked: 마을로 복귀합니다", output);
            Assert.Contains("[MetaCampus] returned to MetaCampusLobby, window McWindow_LobbyMain shown True", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The settings window opens on the user info tab (name, grade and class, experience, learning, correct rate); the
        // game settings tab shows the player's settings and applies what the player changes; the learning tab shows the
        // learning values and correct rates.
        [Fact]
        public void SettingsWindowShowsTheUserAndAppliesTheSettings()
        {
            var output = run("MetaCampus", "--job", "settings", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] settings: tab UserInfo shown True, info Warrior / 0학년 0반 / 0/100 / 0/700 / 0%, experience bar 0", output);
            Assert.Contains("[MetaCampus] game settings tab shown True: music 0, effects 0, vibration False, quality 0 toggled True", output);
            Assert.Contains("[MetaCampus] applied: music 0.25, effects 0, vibration True, quality 2", output);
            Assert.Contains("[MetaCampus] learning tab shown True: 0/100 0/100 0/100 0/100 0/100 0/100 | 0/100 0/100 0/100 0/100 0/100 0/100", output);
            Assert.Contains("[MetaCampus] settings closed, shown False", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The field server loads MetaCampus's own table (it set DreamFantasia before) and listens.
        [Fact]
        public void FieldServerLoadsItsOwnTableAndListens()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("MetaCampusServer", "--port", port.ToString());
            server.WaitFor("[MetaCampusServer] ready on port " + port + ", project MetaCampus, avatars in the table 7", 60);
        }
    }
}
