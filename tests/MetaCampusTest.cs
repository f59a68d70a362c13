using System;
using System.IO;
using System.Linq;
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
            Frames.Reset();
            reset();
            PlayerPrefs.filePath = null;
            File.Delete(_prefs);
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JWindow_base.GuiPath = _guiPath;
            JGameBase.UsingEquipItemPrefab = _usingEquipItemPrefab;
        }

        // The tables load on top of those loaded before (a row another game's table gave first would stay); the content
        // server is static with static test data that each new one appends to; the cached window prefabs went with the
        // frame loop's objects, and so did the root's preloaded icons.
        static void reset()
        {
            JGameDataInfoManager.Instance?.Clear();
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            McAssetManager._icons.Clear();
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
            Assert.Matches(@"\[MetaCampus\] entered MetaCampusVillage as Girl \(avatar 22000120\) of student7, window McWindow_Village shown True, saved login ""student7""", first);
            Assert.DoesNotContain("Exception", first);

            Frames.Reset();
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
        // the quest menu (the mission the login put in play); the joystick runs the avatar forward and the minimap icon follows; the attack button plays the
        // attack and the skill buttons the skills of the fixed slots; the menu buttons open the other windows.
        [Fact]
        public void VillageWindowShowsThePlayerAndItsButtonsDriveTheAvatar()
        {
            var output = run("MetaCampus", "--job", "village", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] village: name Girl, level 1, HP 1, experience 0, gold 1000, diamonds 100, guard slots -,-", output);
            Assert.Contains("[MetaCampus] quest menu open True, no-quest message False: Help the teacher (in play)\n", output);
            Assert.Contains("[MetaCampus] joystick up: RUN, moved True, minimap icon from (125.00, 125.00) up True", output);
            Assert.Contains("[MetaCampus] attack button: ATTACK", output);
            for (int i = 1; i <= 3; i++)
                Assert.Contains("[MetaCampus] skill button " + i + ": Attack0" + i, output);
            foreach (var name in new[] { "Inventory", "Store", "MailBox", "Friend", "Mission", "Colleague", "GameSetting" })
                Assert.Contains("[MetaCampus] menu button opened McWindow_" + name, output);
            Assert.DoesNotContain("Exception", output);
        }

        // The mailbox lists the received mails; one is read (marked read) and removed after its question; the sent tab lists
        // the player's sent mail (it listed nothing before); a mail written to a player by name is sent after its question
        // (one to a name no player has is refused) and the sent tab shows it (the content server keeps it); removing all
        // keeps only the mail that holds an item.
        [Fact]
        public void MailboxListsReadsRemovesAndSendsMail()
        {
            var output = run("MetaCampus", "--job", "mail", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] received mails: TestUser1: 안녕~ | TestUser2: 헬로우~ | TestUser3: 아이템~", output);
            Assert.Contains("[MetaCampus] read: title Title, from TestUser2, message 헬로우~, read True", output);
            Assert.Contains("[MetaCampus] asked: 선택한 메일을 삭제 하시겠습니까?\n[MetaCampus] removed one: TestUser1: 안녕~ | TestUser3: 아이템~", output);
            Assert.Contains("[MetaCampus] sent mails (tab shown True): test1: 안녕~", output);
            Assert.Contains("[MetaCampus] read sent: title Title", output);
            Assert.Contains("[MetaCampus] wrote a mail to Nobody, tab Send, Nobody가 존재하지 않습니다.\n", output);
            Assert.Contains("[MetaCampus] asked: 메일을 보내시겠습니까?\n[MetaCampus] wrote a mail to TestFriend1, tab Send\n", output);
            Assert.Contains("[MetaCampus] sent mails: to TestUser4: 안녕~ | to TestFriend1: See you in the library after class", output);
            Assert.Contains("[MetaCampus] remove all asked True", output);
            Assert.Contains("[MetaCampus] removed all: the mails left hold items: TestUser3: 아이템~ (items 1)", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The mailbox lists a row for the received mail that carries items; its item is taken through that row; the mail
        // and the row go, here and on the content server.
        [Fact]
        public void MailboxTakesTheItemOfAMail()
        {
            var output = run("MetaCampus", "--job", "mail-item", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] item rows listed 1, item mail: TestUser3 아이템~, items 1x1", output);
            Assert.Contains("[MetaCampus] item taken: item row gone True\n[MetaCampus] received mails: TestUser1: 안녕~ | TestUser2: 헬로우~, item rows 0\n", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The battle field (a field that is not a village) opens the battle window with the player's HP bar; its attack
        // and skill buttons act, and its quick slot 0 plays the skill the content server's reply put in it (the reply
        // left the slot's skill out); return asks and goes back to MetaCampus's own lobby (it went to DinoAdventureLobby, an
        // empty scene here), whose lobby window opens (the lobby is there for its avatar creation as it opens).
        [Fact]
        public void BattleFieldWindowActsAndReturnsToTheLobby()
        {
            var output = run("MetaCampus", "--job", "battle", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] battle field MetaCampusBattleField, village window shown False, bars: Girl 1, ", output);
            Assert.Contains("[MetaCampus] battle attack button: ATTACK", output);
            Assert.Contains("[MetaCampus] battle skill button 2: Attack02", output);
            Assert.Matches(@"\[MetaCampus\] battle quick slot 0: skill (\w+), action \1\n", output);
            Assert.Contains("[MetaCampus] asked: 마을로 복귀합니다", output);
            Assert.Contains("[MetaCampus] returned to MetaCampusLobby, window McWindow_LobbyMain shown True", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The content server's test avatar (its training bow equipped, from the table the start loaded) has its bow's
        // skills in its quick slots (their keys were item keys, so every slot stayed empty).
        [Fact]
        public void TestAvatarsQuickSlotsHoldItsWeaponsSkills()
        {
            run("MetaCampus", "--job", "settings", "--login", "test1,test1");
            var slots = McVirtualContentServer.MakeTestAvatar2(JNetDataCenter.ClientInstance.UserID).QuickSlots;
            Assert.Equal(new[] { 30003001, 30003011, 30003021, 0 }, slots.Take(4).Select(q => (q.SlotElement as JNetData_Skill)?.SkillKey ?? 0));
        }

        // The settings window opens on the user info tab (name, grade and class, experience, learning, correct rate); the
        // game settings tab shows the player's settings and applies what the player changes; the learning tab shows the
        // learning values and correct rates.
        [Fact]
        public void SettingsWindowShowsTheUserAndAppliesTheSettings()
        {
            var output = run("MetaCampus", "--job", "settings", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] settings: tab UserInfo shown True, info Girl / 0학년 0반 / 0/100 / 0/700 / 0%, experience bar 0", output);
            Assert.Contains("[MetaCampus] game settings tab shown True: music 0, effects 0, vibration False, quality 0 toggled True", output);
            Assert.Contains("[MetaCampus] applied: music 0.25, effects 0, vibration True, quality 2", output);
            Assert.Contains("[MetaCampus] learning tab shown True: 0/100 0/100 0/100 0/100 0/100 0/100 | 0/100 0/100 0/100 0/100 0/100 0/100", output);
            Assert.Contains("[MetaCampus] settings closed, shown False", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The colleague window shows the formation (the player's avatar, no colleague); choosing the first colleague opens
        // its detail on the story tab with the set button, then its status tab; setting it in the formation puts it in the
        // first guard slot (its model in the formation, its name in the village window's guard slot), unsetting empties
        // the slot again. (Sign-up made the colleagues the guard list holds.)
        [Fact]
        public void ColleagueIsChosenSetAndUnsetInTheFormation()
        {
            var output = run("MetaCampus", "--job", "colleague");
            Assert.Contains("[MetaCampus] formation: models 1,0,0, detail shown False", output);
            Assert.Contains("[MetaCampus] colleague Colleague 1: tab Story shown True, set button True, unset button False", output);
            Assert.Contains("[MetaCampus] status tab shown True, story tab shown False: Lv:0 Lv:8 Lv:0 Lv:0", output);
            Assert.Contains("[MetaCampus] set: 배치 성공, guards 22000210,-, formation models 1,1,0, set button False, village guard slots Colleague 1,-", output);
            Assert.Contains("[MetaCampus] unset: 배치 제거, guards -,-, formation models 1,0,0, set button True, village guard slots -,-", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The teacher's NPC dialog offers its quest; accepted (its message) the quest is in play and the village quest menu
        // lists it beside the mission the login put in play; the teacher met again completes it (the completion dialog with
        // its reward button), and receiving gives the item of its reward.
        [Fact]
        public void NpcQuestIsAcceptedFollowedCompletedAndRewarded()
        {
            var output = run("MetaCampus", "--job", "quest", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] teacher: Will you help me in class?, accept buttons True", output);
            Assert.Contains("[MetaCampus] accepted: 퀘스트를 수락하였습니다., quest Meet the teacher Play", output);
            Assert.Contains("[MetaCampus] quest menu: Help the teacher (in play), Meet the teacher (in play), no-quest message False", output);
            Assert.Contains("[MetaCampus] teacher again: Well done!, reward button True, quest QuestClear", output);
            Assert.Contains("[MetaCampus] reward: RedPotion를 획득하였습니다., dialog shown False", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The mission window opens on its quest tab (the quest not taken yet is ready, the mission in play); the learning
        // tab lists the learning mission.
        [Fact]
        public void MissionWindowListsTheQuestAndLearningTabs()
        {
            var output = run("MetaCampus", "--job", "mission", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] missions: tab Quest shown True: Meet the teacher 0% Ready, Help the teacher 0% Play", output);
            Assert.Contains("[MetaCampus] learning tab shown True, quest tab shown False: Solve a quiz 0% Ready", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The store lists the items of the player's class priced for sale (consumables; no equipment is priced); buying
        // more than the gold pays for is refused; a bought potion costs its price and takes a storage slot; a sold item
        // gives its sell price and leaves the sell list; with no free storage slot, a potion the gold pays for is refused.
        [Fact]
        public void StoreBuysWithGoldAndSells()
        {
            var output = run("MetaCampus", "--job", "store", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] store: gold 1000, equipment: \n", output);
            Assert.Contains("[MetaCampus] consumables: RedPotion 100 골드, BluePotion 150 골드, GoldenPotion 5,000 골드", output);
            Assert.Contains("[MetaCampus] buy popup True: GoldenPotion for 5,000", output);
            Assert.Contains("[MetaCampus] refused: 골드가 부족합니다.", output);
            Assert.Contains("[MetaCampus] asked: RedPotion를(을) 구입하시겠습니까?", output);
            Assert.Contains("[MetaCampus] bought: gold 900 (shown 900), items 3 -> 4", output);
            Assert.Contains("[MetaCampus] sell: RedPotion for 50, count 1", output);
            Assert.Contains("[MetaCampus] sold: gold 900 -> 950, items 4 -> 3", output);
            Assert.Contains("[MetaCampus] storage full: 25 of 25 slots, gold 950\n[MessageBox]저장 공간이 부족합니다.", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The inventory shows the weapon tab with the player's preview; equipping a stored weapon from the equipment tab
        // changes the weapon of the preview and of the player's avatar both (the held one goes back to storage); the costume
        // put on leaves the costume tab for the head slot, and a double click on the slot takes it off again; reinforcing
        // opens the quiz window with its random question, whose right answer reinforces the item.
        [Fact]
        public void InventoryEquipsCostumesAndReinforcesThroughTheQuiz()
        {
            var output = run("MetaCampus", "--job", "inventory", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] inventory: tab Weapon shown True, preview 22000120 wearing TrainingBow3, mine wearing TrainingBow3", output);
            Assert.Contains("[MetaCampus] equipped Training Bow: preview wearing TrainingBow, mine wearing TrainingBow", output);
            Assert.Contains("[MetaCampus] equipment tab: Training Bow 3\n", output);
            Assert.Contains("[MetaCampus] equipped Training Bow 3: preview wearing TrainingBow3, mine wearing TrainingBow3", output);
            Assert.Contains("[MetaCampus] put on the cap: preview wearing SchoolCap,TrainingBow3, mine wearing SchoolCap,TrainingBow3, head slot icon True, costume tab: \n", output);
            Assert.Contains("[MetaCampus] took off the cap: preview wearing TrainingBow3, mine wearing TrainingBow3, head slot icon False, costume tab: School Cap", output);
            Assert.Contains("[MetaCampus] reinforce popup True: +20, ", output);
            Assert.Contains("[MetaCampus] quiz: 수학 문제 보기1 / 보기2 / 보기3 / 보기4", output);
            Assert.Contains("[MetaCampus] answered: correct popup True, success popup True", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The friends window lists the player's friends; the make-friends tab its requests (those to it, by their senders'
        // names, with answer buttons): one accepted, one refused and the one it sent taken back leave each gone; a search
        // by name lists the players found, and a request to one hides its button and joins the requests; a message written
        // on the talk tab joins the talk list and clears the input.
        [Fact]
        public void FriendsWindowListsFindsRequestsAndTalks()
        {
            var output = run("MetaCampus", "--job", "friends", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] friends: TestFriend1, TestFriend2, TestFriend3\n", output);
            Assert.Contains("[MetaCampus] requests: TestFriend5 (to me), TestFriend6 (to me), TestFriend4\n", output);
            Assert.Contains("[MetaCampus] accepted: TestFriend5와 친구가 되었습니다.\n", output);
            Assert.Contains("[MetaCampus] requests: TestFriend6 (to me), TestFriend4\n", output);
            Assert.Contains("[MetaCampus] asked: TestFriend6의 초대를 거절 하시겠습니까?\n", output);
            Assert.Contains("[MetaCampus] requests: TestFriend4\n", output);
            Assert.Contains("[MetaCampus] asked: TestFriend4친구를 삭제 하시겠습니까?\n", output);
            Assert.Contains("[MetaCampus] requests: \n", output);
            Assert.Contains("[MetaCampus] found \"TestFriend1\": TestFriend11, TestFriend12, not-found message False", output);
            Assert.Contains("[MetaCampus] requested TestFriend12: request button False, requests 0 -> 1", output);
            Assert.Contains("[MetaCampus] talk tab shown True: test1 Study group at five?, input \"\"", output);
            Assert.DoesNotContain("Exception", output);
        }

        // The talk window opens small; in its normal mode a message sent on each tab joins that tab's list and shows in a
        // speech bubble over the speaker; back in the small window the field and whisper talk are listed.
        [Fact]
        public void TalkSendsOnEachTabWithASpeechBubble()
        {
            var output = run("MetaCampus", "--job", "talk", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] talk window: sub-window Minimum shown True", output);
            foreach (var (tab, message) in new[] { ("All", "Hello campus"), ("Whisper", "Psst"), ("Guild", "Guild meeting"), ("System", "System check") })
                Assert.Contains("[MetaCampus] " + tab + " tab: test1 " + message + ", input popup False, bubble over the speaker True", output);
            Assert.Contains("[MetaCampus] small window: test1 Hello campus | test1 Psst", output);
            Assert.DoesNotContain("Exception", output);
        }

        // A colleague set in the formation guards the player on the battle field: its name and HP bar beside the player's.
        [Fact]
        public void BattleFieldWindowShowsTheGuardsHp()
        {
            var output = run("MetaCampus", "--job", "battle-guard");
            Assert.Contains("[MetaCampus] set: 배치 성공, guards 22000210,-", output);
            Assert.Contains("[MetaCampus] battle field MetaCampusBattleField, village window shown False, bars: Newbie 1, Colleague 1 1, ", output);
            Assert.Contains("[MetaCampus] returned to MetaCampusLobby, window McWindow_LobbyMain shown True", output);
            Assert.DoesNotContain("Exception", output);
        }

        // A quest cleared at its NPC with the reward left in the dialog shows in the mission window cleared, with its receive
        // button, which gives the reward and hides the button.
        [Fact]
        public void MissionWindowGivesTheRewardOfAClearedQuest()
        {
            var output = run("MetaCampus", "--job", "mission-reward", "--login", "test1,test1");
            Assert.Contains("[MetaCampus] teacher again: Well done!, reward button True, quest QuestClear", output);
            Assert.Contains("[MetaCampus] missions: tab Quest shown True: Meet the teacher 100% QuestClear (receive), Help the teacher 0% Play", output);
            Assert.Contains("[MetaCampus] received Meet the teacher: RedPotion를 획득하였습니다., receive button False", output);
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
