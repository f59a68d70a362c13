using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Game.DreamFantasia;
using Zensator.Network;

namespace Tests
{
    // The game DreamFantasia: its client start (DfRoot, the lobby, DfVirtualContentServer) and its field server start
    // (DffsServerRoot).
    public class DreamFantasiaTest : IDisposable
    {
        readonly string _prefs = Path.Combine(Path.GetTempPath(), "DreamFantasiaTest-" + Guid.NewGuid().ToString("N") + ".json");

        // DfRoot sets the game's project, window prefab path and equipment option for the whole process: the other tests' are put back.
        readonly eProjectName _project = JGameBase.ProjectName;
        readonly string _guiPath = JWindow_base.GuiPath;
        readonly bool _equipItemPrefab = JGameBase.UsingEquipItemPrefab;

        public DreamFantasiaTest()
        {
            reset();
            // The saved login lives in PlayerPrefs: each test has its own file.
            PlayerPrefs.filePath = _prefs;
        }

        public void Dispose()
        {
            Frames.Reset();
            reset();
            File.Delete(_prefs);
            PlayerPrefs.filePath = null;
            JGameBase.ProjectName = _project;
            JWindow_base.GuiPath = _guiPath;
            JGameBase.UsingEquipItemPrefab = _equipItemPrefab;
        }

        // The virtual content servers keep their test data in statics that each new one appends to.
        static void reset()
        {
            // The tables load on top of those loaded before in this process (another game's rows of the same keys would
            // stay): they are dropped.
            JGameDataInfoManager.Instance?.Clear();
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            // The root's preloaded icons are kept in a static that each root's preload adds to.
            DfAssetManager._icons.Clear();
        }

        static SceneRun run(params string[] args)
        {
            var run = new SceneRun(new[] { "DreamFantasia" }.Concat(args).ToArray());
            try
            {
                run.UntilQuit(60);
                // What the run left posted to the loop (an async void's exception) comes out in this run, not the next.
                for (int i = 0; i < 3; i++) EngineLoop.Step();
            }
            catch (TimeoutException)
            {
                throw new TimeoutException("the client did not get there:\n" + run.Output);
            }
            return run;
        }

        // The root wakes, loads the DreamFantasia table, and the lobby opens the login window.
        [Fact]
        public void StartOpensTheLoginWindow()
        {
            using var run = DreamFantasiaTest.run();
            Assert.Contains("DreamFantasiaTable.xlsx", run.Output);
            Assert.Contains("[DreamFantasia] window open: DfWindow_LobbyLogin (saved id \"\")", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
            Assert.Equal(eProjectName.DreamFantasia, JGameBase.ProjectName);
        }

        // Login through DfVirtualContentServer enters the village (the village window opens); the login is saved and
        // offered by the login window next time.
        [Fact]
        public void LoginEntersTheVillageAndIsOfferedNextTime()
        {
            using (var first = run("--login", "test1:pw"))
            {
                Assert.Contains("[DreamFantasia] logged in: test1", first.Output);
                Assert.Contains("[DreamFantasia] village: DreamFantasiaVillage, my avatar ", first.Output);
                Assert.True(JSingleton<JWindowManager>.Instance.IsOpends<DfWindow_Village>());
                Assert.Same(JGameNetClient.MyAvatar, JFieldScene.ClientInstance.FindAvatar(JGameNetClient.MyAvatar.NetData.GamePawnID));
            }
            Frames.Reset();
            reset();

            using var second = run();
            Assert.Contains("[DreamFantasia] window open: DfWindow_LobbyLogin (saved id \"test1\")", second.Output);
            Assert.Equal("pw", JSingleton<JWindowManager>.Instance.FindWindow<DfWindow_LobbyLogin>().LoginSetting.Input_Password.text);
        }

        // An empty ID or password is refused with its message, before any request.
        [Theory]
        [InlineData(":pw", "Please Enter UserID.")]
        [InlineData("test1:", "Please Enter A Password.")]
        public void EmptyIdOrPasswordIsRefused(string login, string message)
        {
            using var run = DreamFantasiaTest.run("--login", login);
            Assert.Contains("[MessageBox]" + message, run.Output);
            Assert.DoesNotContain("logged in", run.Output);
            Assert.Null(JNetDataCenter.ClientInstance.NetUser);
            Assert.Equal("", PlayerPrefs.GetString("LoginUserID", ""));
        }

        // Sign-up (school, grade 3-6, class 1-100, matching passwords) opens the lobby window and its avatar creation
        // window; the avatar made there (Elvin) enters the village.
        [Fact]
        public void SignUpCreatesTheAvatarAndEntersTheVillage()
        {
            using var run = DreamFantasiaTest.run("--signup", "Dream School,4,2,Mina,mina,pw,pw");
            Assert.Contains("[DreamFantasia] signed up: mina, guards 5", run.Output);
            Assert.Contains("[DreamFantasia] avatar creation: preview 22000110", run.Output);
            Assert.Contains("[DreamFantasia] village: DreamFantasiaVillage, my avatar mina#", run.Output);
            Assert.Equal(22000110, JGameNetClient.MyAvatar.NetData.AvatarKey);
            Assert.Equal("mina", PlayerPrefs.GetString("LoginUserID", ""));
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // A grade or class out of range, or passwords that differ, are refused with their message.
        [Theory]
        [InlineData("Dream School,7,2,Mina,mina,pw,pw", "Please Enter grade.")]
        [InlineData("Dream School,4,101,Mina,mina,pw,pw", "Please Enter class.")]
        [InlineData("Dream School,4,2,Mina,mina,pw,pw2", "Check Password Confirm.")]
        public void SignUpOutOfRangeOrPasswordsThatDifferAreRefused(string signUp, string message)
        {
            using var run = DreamFantasiaTest.run("--signup", signUp);
            Assert.Contains("[MessageBox]" + message, run.Output);
            Assert.DoesNotContain("signed up", run.Output);
            Assert.Null(JNetDataCenter.ClientInstance.NetUser);
        }

        // The village window shows the player's name, level, full HP, experience, gold, its empty guard slots and its
        // quest menu; the attack and skill buttons play the avatar's ATTACK and SKILL1, the on-screen stick pushed up runs
        // it forward and letting go stops it; the menu buttons open the other windows.
        [Fact]
        public void VillageWindowShowsThePlayerAndDrivesTheAvatar()
        {
            using var run = DreamFantasiaTest.run("--signup", "Dream School,4,2,Mina,mina,pw,pw", "--job", "village");
            Assert.Contains("[DreamFantasia] village window: name mina, level 1, HP 1, exp 0, gold 0, guard slots -/-", run.Output);
            Assert.Contains("[DreamFantasia] quest menu open True, rows 0, no-quest message True", run.Output);
            Assert.True(run.Output.Contains("[DreamFantasia] attack button: ATTACK") && run.Output.Contains("[DreamFantasia] skill button 1: SKILL1"), run.Output);
            Assert.True(System.Text.RegularExpressions.Regex.IsMatch(run.Output, @"\[DreamFantasia\] stick up: RUN, moved [1-9]"), run.Output);
            Assert.Contains("[DreamFantasia] stick let go: WAIT", run.Output);
            foreach (var window in new[] { "inventory: DfWindow_Inventory", "store: DfWindow_Store", "mail: DfWindow_MailBox", "friends: DfWindow_Friend",
                "settings: DfWindow_GameSetting", "colleagues: DfWindow_Colleague", "guild: DfWindow_Guild", "missions: DfWindow_Mission" })
                Assert.Contains("[DreamFantasia] menu " + window + " shown", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // Running through the village's portal enters the battle field with its window (the player's name and HP); its
        // attack and skill buttons play the avatar's ATTACK and SKILL1, its quick slot 0 the skill the content server put
        // in it (the sword's melee skill: the slots were looked up by item keys, and the reply left the skill out), and
        // its return (yes) loads the game's own lobby, whose lobby window opens.
        [Fact]
        public void BattleFieldWindowFightsAndReturnsToTheLobby()
        {
            using var run = DreamFantasiaTest.run("--signup", "Dream School,4,2,Mina,mina,pw,pw", "--job", "battle");
            Assert.True(run.Output.Contains("[DreamFantasia] battle field: DreamFantasiaBattleField, village window shown False, me mina HP 1, guards -/-"), run.Output);
            Assert.Contains("[DreamFantasia] battle attack button: ATTACK", run.Output);
            Assert.Contains("[DreamFantasia] battle skill 1 button: SKILL1", run.Output);
            Assert.Contains("[DreamFantasia] battle quick slot 0: skill Attack01, action Attack01\n", run.Output);
            Assert.Contains("[DreamFantasia] return: 마을로 복귀합니다", run.Output);
            Assert.True(run.Output.Contains("[DreamFantasia] back in DreamFantasiaLobby (loaded True), lobby window shown True, my avatar in a field False"), run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The inventory opens on its weapon tab; its equipment tab lists the weapon in storage, which is equipped on the
        // preview and on the player's avatar (the one it replaces goes to the list); the weapon's reinforce popup opens
        // the item quiz, whose right answer reinforces it (the success popup).
        [Fact]
        public void InventoryEquipsAWeaponAndReinforcesItThroughTheItemQuiz()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "inventory");
            Assert.True(run.Output.Contains("[DreamFantasia] inventory: tab Weapon (weapon info shown True), gold 1000, my avatar's weapon TrainingSword, preview's TrainingSword"), run.Output);
            Assert.Contains("[DreamFantasia] inventory tab EquipItem: Training Bow\n", run.Output);
            Assert.Contains("[DreamFantasia] equip the bow: my avatar's weapon TrainingBow, preview's TrainingBow\n[DreamFantasia] inventory tab EquipItem: Training Sword\n", run.Output);
            Assert.Contains("[DreamFantasia] equip the sword again: my avatar's weapon TrainingSword, preview's TrainingSword; tab EquipItem: Training Bow", run.Output);
            Assert.Contains("[DreamFantasia] reinforce popup: +20, 진화(성공률: 100%", run.Output);
            Assert.Contains("[DreamFantasia] item quiz: 수학 문제 [보기1 | 보기2 | 보기3 | 보기4]", run.Output);
            Assert.Contains("Item Reinforce Request", run.Output);
            Assert.Contains("[DreamFantasia] item quiz answered: right True, success popup True", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The store lists its items by tab; an item dearer than the player's gold is refused; the bought hat costs its
        // price and lands in the storage; a sold potion gives its sell price and leaves it (its slot emptied, the others'
        // items keep theirs); the hat, a costume, is put on (the preview's, the avatar's and the head slot), leaving the
        // costume list, and a double click on the head slot takes it off again.
        [Fact]
        public void StoreBuysAndSellsAndTheBoughtCostumeIsWorn()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "store");
            Assert.True(run.Output.Contains("[DreamFantasia] store EquipItem: KnightArmor 5,000 골드 (gold 1000)\n"), run.Output);
            Assert.Contains("[DreamFantasia] store ConsumeItem: RedPotion 100 골드, BluePotion 150 골드 (gold 1000)\n", run.Output);
            Assert.Contains("[DreamFantasia] store Costume: SchoolHat 300 골드 (gold 1000)\n", run.Output);
            Assert.Contains("[DreamFantasia] buy KnightArmor: 골드가 부족합니다. (gold 1000)", run.Output);
            Assert.Contains("[DreamFantasia] buy SchoolHat: SchoolHat를(을) 구입하시겠습니까? -> gold 700, in storage True", run.Output);
            Assert.Contains("[DreamFantasia] sell RedPotion: RedPotion를(을) 판매하시겠습니까? -> gold 750, in storage False", run.Output);
            Assert.Contains("[DreamFantasia] inventory costumes: School Hat; my avatar's head none, preview's none, head slot icon shown False", run.Output);
            Assert.Contains("[DreamFantasia] put on the hat: my avatar's head SchoolHat, preview's SchoolHat, head slot icon shown True; costumes: \n", run.Output);
            Assert.Contains("[DreamFantasia] take off the hat: my avatar's head none, preview's none, head slot icon shown False; costumes: School Hat", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // With every storage slot taken, a potion the gold pays for is refused for want of room.
        [Fact]
        public void StoreRefusesABuyWhenTheStorageIsFull()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "store-full");
            Assert.True(run.Output.Contains("[DreamFantasia] storage full: 25 of 25 slots, gold 1000\n[MessageBox]저장 공간이 부족합니다.\n[DreamFantasia] buy RedPotion: 저장 공간이 부족합니다. (gold 1000)"), run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The mailbox lists the received mails; one is read (its title, sender and message, and its state); one is
        // removed; the sent tab shows; a mail written to a player by name is sent (one to a name no player has is
        // refused) and the sent tab lists it, a row opening its mail; remove all leaves only the mail that holds an item.
        [Fact]
        public void MailboxReadsRemovesAndSendsMails()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "mail");
            Assert.True(run.Output.Contains("[DreamFantasia] mailbox Receive: TestUser1: 안녕~, TestUser2: 헬로우~, TestUser3: 아이템~\n"), run.Output);
            Assert.Contains("[DreamFantasia] read: Title from TestUser1: 안녕~, state Read", run.Output);
            Assert.Contains("[DreamFantasia] remove: 선택한 메일을 삭제 하시겠습니까? -> TestUser1: 안녕~, TestUser3: 아이템~\n", run.Output);
            Assert.Contains("[DreamFantasia] mailbox Send shown True", run.Output);
            Assert.Contains("[DreamFantasia] send to Nobody: 메일을 보내시겠습니까? -> tab Send, refused Nobody가 존재하지 않습니다.", run.Output);
            Assert.Contains("[DreamFantasia] send to TestFriend1: 메일을 보내시겠습니까? -> tab Send, refused False", run.Output);
            Assert.Contains("[DreamFantasia] sent: test1: : 안녕~, test1: : Hello from test1; opened Hello from\n", run.Output);
            Assert.Contains("[DreamFantasia] remove all asked True\n[DreamFantasia] removed all: TestUser3: 아이템~\n", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The mailbox lists a row for the received mail that carries items; its item is taken through that row; the mail
        // and the row go, here and on the content server.
        [Fact]
        public void MailboxTakesTheItemOfAMail()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "mailitem");
            Assert.Contains("[DreamFantasia] item rows listed 1, item mail: TestUser3 아이템~, items 1x1", run.Output);
            Assert.Contains("[DreamFantasia] item taken: item row gone True\n[DreamFantasia] mailbox Receive: TestUser1: 안녕~, TestUser2: 헬로우~, item rows 0\n", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The friends window lists the player's friends; the make-friends tab its requests (received, showing who asked,
        // with the answer buttons, and sent) and the players found; refusing asks first; a received request is accepted
        // and a sent one removed; a found player is sent a request (a new sent request, and it leaves the found list);
        // the talk tab adds the player's line.
        [Fact]
        public void FriendsWindowListsFindsRequestsAndTalks()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "friends");
            Assert.True(run.Output.Contains("[DreamFantasia] friends MyFriends: TestFriend1, TestFriend2, TestFriend3\n"), run.Output);
            Assert.Contains("[DreamFantasia] friends MakeFriends: requests TestFriend5 (received), TestFriend4 (sent); found TestFriend11, TestFriend12", run.Output);
            Assert.Contains("[DreamFantasia] refuse: TestFriend5의 초대를 거절 하시겠습니까? (no) -> requests TestFriend5 (received), TestFriend4 (sent)\n", run.Output);
            Assert.Contains("[DreamFantasia] accept: TestFriend5와 친구가 되었습니다. -> requests TestFriend4 (sent);", run.Output);
            Assert.Contains("[DreamFantasia] remove: TestFriend4친구를 삭제 하시겠습니까? -> 친구가 삭제 되었습니다. -> requests \n", run.Output);
            Assert.Contains("[DreamFantasia] request TestFriend11 -> requests  (sent); found TestFriend12", run.Output);
            Assert.Contains("[DreamFantasia] friend talk: test1: Hi friends, input \"\"", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The root's own content server answers, its test data made once: a friend search lists each player found once
        // (the generic server the base installs had made its data too, and the statics held each player twice).
        [Fact]
        public void FriendSearchListsEachPlayerFoundOnce()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw");
            Assert.IsType<DfVirtualContentServer>(JBestWebRequest.CustomWebMessageHandler);
            var found = JGameNetClient.FindFriends("TestFriend");
            Frames.RunUntil(() => found.IsCompleted);
            Assert.Equal(new[] { "TestFriend11", "TestFriend12" }, found.Result.Select(f => f.FriendNickname));
        }

        // The talk window's normal mode sends a line in each tab; each is listed in its tab (the all tab lists every
        // kind) and shows in a speech bubble over the player's avatar.
        [Fact]
        public void TalkSendsInEachTabWithASpeechBubbleOverTheSpeaker()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "talk");
            Assert.True(run.Output.Contains("[DreamFantasia] talk window: minimum shown True"), run.Output);
            Assert.Contains("[DreamFantasia] talk All: line 0; bubbles over me: line 0\n", run.Output);
            Assert.Contains("[DreamFantasia] talk Whisper: line 1; bubbles over me: line 0, line 1\n", run.Output);
            Assert.Contains("[DreamFantasia] talk Guild: line 2; bubbles over me: line 0, line 1, line 2\n", run.Output);
            Assert.Contains("[DreamFantasia] talk System: line 3; bubbles over me: line 0, line 1, line 2, line 3\n", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The settings window shows the user info, the saved game setting (applied after the player changes it) and the
        // learning values; the root's key 6 gives 30 experience, key 5 the player's own death, whose box's OK enters the
        // village again.
        [Fact]
        public void SettingsWindowAndTheRootKeys()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "settings");
            Assert.True(run.Output.Contains("[DreamFantasia] settings user info: Test Hero | 0학년 0반 | 0/100 | 0/700 | 0%"), run.Output);
            Assert.Contains("[DreamFantasia] settings game: music 0, effects 0, vibration False, graphic option 0", run.Output);
            Assert.Contains("[DreamFantasia] settings applied: music 0.25, graphic option 1", run.Output);
            Assert.Contains("[DreamFantasia] settings learning: 0/100 0/100 0/100 0/100 0/100 0/100; 0/100 0/100 0/100 0/100 0/100 0/100, tab shown True", run.Output);
            Assert.Contains("[DreamFantasia] key 6: experience 0 -> 30", run.Output);
            Assert.Contains("[DreamFantasia] key 5: 마을로 복귀합니다.", run.Output);
            Assert.Contains("[DreamFantasia] back in DreamFantasiaVillage with a new avatar object, window DfWindow_Village shown True", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The colleague window shows the formation (the player, no guard); choosing the first colleague (one of those
        // sign-up makes) opens its detail with the story and status tabs; setting it in the formation puts it in the
        // formation view, the village window's guard slot and the field as a guard; unsetting takes it out of all three.
        [Fact]
        public void ColleagueIsSetInTheFormationAndUnset()
        {
            using var run = DreamFantasiaTest.run("--signup", "Dream School,4,2,Mina,mina,pw,pw", "--job", "colleagues");
            Assert.True(run.Output.Contains("[DreamFantasia] colleagues formation: mina, -, -, detail shown False"), run.Output);
            Assert.Contains("[DreamFantasia] colleague Colleague 1: tab Story, set button True, unset button False", run.Output);
            Assert.Contains("[DreamFantasia] colleague status tab shown True: Lv:0 Lv:8 Lv:0 Lv:0", run.Output);
            Assert.Contains("[DreamFantasia] set formation: 배치 성공 -> mina, Colleague 1, -; guard slots Colleague 1/-, guards in the field Colleague 1/-; set button False", run.Output);
            Assert.Contains("[DreamFantasia] unset formation: 배치 제거 -> mina, -, -; guard slots -/-, guards in the field -/-; set button True", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // Touching the teacher NPC opens its dialog offering the quest; accepted, it is played and listed in the village's
        // quest menu; touching the teacher again completes it, and the reward (an item and experience) is given; the quiz
        // window asks a random question, answered right.
        [Fact]
        public void QuestIsAcceptedFromTheNpcCompletedAndRewarded()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "quest");
            Assert.True(run.Output.Contains("[DreamFantasia] teacher: Will you help me? (accept buttons shown True)"), run.Output);
            Assert.Contains("[DreamFantasia] accept: 퀘스트를 수락하였습니다. -> quest 4101 Play", run.Output);
            Assert.Contains("[DreamFantasia] quest menu: Meet the teacher\n", run.Output);
            Assert.Contains("[DreamFantasia] teacher again: Well done! (reward button shown True) -> quest 4101 QuestClear", run.Output);
            Assert.Contains("[DreamFantasia] reward: SchoolHat를 획득하였습니다. -> experience 0 -> 30, hat in storage True", run.Output);
            Assert.Contains("[DreamFantasia] quiz: 수학 문제 [보기1 | 보기2 | 보기3 | 보기4]", run.Output);
            Assert.Contains("[DreamFantasia] quiz answered: correct, right popup True, quiz window shown False", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The missions window lists the quests with their progress; the cleared quest's receive button gives its reward
        // (the quest's state becomes RewardComplete); its learning tab. The guild window shows its info and members and
        // lists a line sent in its talk. The dino book's story tab shows the chosen episode.
        [Fact]
        public void MissionsRewardTheGuildTalksAndTheDinoBookTells()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "missions");
            Assert.True(run.Output.Contains("[DreamFantasia] missions Quest: First steps 0%, Meet the teacher 100% (receive)\n"), run.Output);
            Assert.Contains("[DreamFantasia] mission reward: SchoolHat를 획득하였습니다. -> experience 0 -> 30, quest 4101 RewardComplete", run.Output);
            Assert.Contains("[DreamFantasia] missions Learning shown True", run.Output);
            Assert.Contains("[DreamFantasia] guild GuildInfo: TestGuild, members 2 (rows 2)", run.Output);
            Assert.Contains("[DreamFantasia] guild GuildTalk: test1: Hello guild\n", run.Output);
            Assert.Contains("[DreamFantasia] guild notice sent", run.Output);
            Assert.Contains("[DreamFantasia] dino book StoryLog: Ep.1 제목, Ep.2 제목, Ep.3 제목, Ep.4 제목; Ep.2 제목 스토리", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // The dino management window shows the player's avatar and its (empty) guard names on the formation tab, the dino
        // list, and the player's avatar's info (name, level, pieces, stats) on the info tab.
        [Fact]
        public void DinoManagementShowsFormationListAndInfo()
        {
            using var run = DreamFantasiaTest.run("--login", "test1:pw", "--job", "dinos");
            Assert.True(run.Output.Contains("[DreamFantasia] dino management Formation: avatar Test Hero, guards \"\", \"\""), run.Output);
            Assert.Matches(@"\[DreamFantasia\] dino management DinoList: \d+ rows", run.Output);
            Assert.Contains("[DreamFantasia] dino management DinoInfo: Test Hero Lv:1, pieces 1/20, stats Lv:200 Lv:8 Lv:0 Lv:0", run.Output);
            Assert.False(run.Output.Contains("Exception"), run.Output);
        }

        // With --server-port the client logs into DreamFantasiaServer over TCP on 127.0.0.1 and enters the village there.
        [Fact]
        public void ClientEntersTheVillageOnTheFieldServer()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamFantasiaServer", "--port", port.ToString());
            server.WaitFor("[DreamFantasiaServer] ready on port " + port + " (project DreamFantasia)", 60);

            using var client = run("--server-port", port.ToString(), "--login", "test1:pw");
            Assert.Contains("[DreamFantasia] village: DreamFantasiaVillage", client.Output);
            Assert.Contains("[Network][FS2Noti_Field_EnterAvatar] MyAvatar", client.Output);
            Assert.True(SpinWait.SpinUntil(() => server.Output.Any(l => l.Contains("[Network][C2FS_EnterField]User-test1")), 5000));
        }

        // The guild notice (C2FS_GuildNotice) goes through DreamFantasiaServer's dispatcher to the guild's members on the
        // server: the sender's guild talk tab lists it, and another player (watching) receives it.
        [Fact]
        public void GuildNoticeReachesTheGuildThroughTheFieldServer()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamFantasiaServer", "--port", port.ToString());
            server.WaitFor("[DreamFantasiaServer] ready on port " + port, 60);
            using var other = new StartProcess("DreamFantasia", "--server-port", port.ToString(), "--login", "other:pw", "--watch");
            other.WaitFor("[DreamFantasia] watching in ", 90);

            using var run = DreamFantasiaTest.run("--server-port", port.ToString(), "--login", "test1:pw", "--job", "guildnotice");
            Assert.True(run.Output.Contains("[DreamFantasia] guild notice: test1: Meet at noon"), run.Output);
            other.WaitFor("[DreamFantasia] talk from test1: Meet at noon", 30);
        }
    }
}
