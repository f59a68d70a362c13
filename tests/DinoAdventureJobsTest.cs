using System;
using System.Linq;
using Xunit;

namespace Tests
{
    // DinoAdventure's jobs after login: the DinoAdventure start with --login and --job, run in the test's process (the
    // setup of DinoAdventureTest: its own PlayerPrefs folder, the servers' data and the windows made anew).
    public class DinoAdventureJobsTest : IDisposable
    {
        readonly DinoAdventureTest _setup = new DinoAdventureTest();

        public void Dispose()
        {
            _setup.Dispose();
        }

        // Runs the job as the test user "dino" (with the start's other options, if any) until it is done; what the start
        // printed.
        static string job(string name, params string[] options)
        {
            using var run = new SceneRun(new[] { "DinoAdventure", "--login", "dino:rex", "--job", name }.Concat(options).ToArray());
            try
            {
                Frames.RunUntil(() => run.Output.Contains("[DinoAdventure] job " + name + " done") || run.Output.Contains("Exception"), 90);
            }
            catch (TimeoutException)
            {
                throw new TimeoutException("the job did not get done:\n" + run.Output);
            }
            Assert.DoesNotContain("Exception", run.Output);
            return run.Output;
        }

        // The inventory opens on its equipment tab (the equipped sword is no row of it); a potion used from the storage tab
        // leaves the storage; the bow equipped goes to the right hand of both the preview and the player's avatar (the
        // sword to the tab), then the sword again; the right hand's slot keeps its weapon on a double click. The bow's
        // reinforce popup opens the quiz window, whose right answer reinforces it (the success popup).
        [Fact]
        public void InventoryUsesEquipsAndReinforcesThroughItsQuizWindow()
        {
            var output = job("inventory");
            Assert.Contains("[DinoAdventure] inventory tab EquipItem: Training Bow; my avatar's weapon Training Sword, preview's Training Sword", output);
            Assert.Contains("[DinoAdventure] inventory tab StorageItem: Red Potion, Blue Potion;", output);
            Assert.Contains("[DinoAdventure] used the red potion: tab StorageItem: Blue Potion;", output);
            Assert.DoesNotContain("[Error]", output);
            Assert.Contains("[DinoAdventure] equipped the bow: tab EquipItem: Training Sword; my avatar's weapon Training Bow, preview's Training Bow", output);
            Assert.Contains("[DinoAdventure] equipped the sword again: tab EquipItem: Training Bow; my avatar's weapon Training Sword, preview's Training Sword", output);
            Assert.Contains("[DinoAdventure] double click on the right hand: tab EquipItem: Training Bow; my avatar's weapon Training Sword, preview's Training Sword", output);
            Assert.Contains("[DinoAdventure] reinforce popup shown True for Training Bow: +20, 강화(성공률: 100%", output);
            Assert.Contains("[DinoAdventure] reinforce quiz: 수학 문제 보기1 / 보기2 / 보기3 / 보기4", output);
            Assert.Contains("Item Reinforce Request", output);
            Assert.Contains("[DinoAdventure] answered view 1: correct popup True, success popup True", output);
        }

        // The store lists the table's items for sale by tab; a blue potion bought (after asking) costs its price and joins
        // the storage, until the gold is short and the next is refused; one sold (after asking) gives its sell price and
        // leaves the storage.
        [Fact]
        public void StoreListsBuysRefusesWhenGoldIsShortAndSells()
        {
            var output = job("store").Replace("\r", "");
            Assert.Contains("[DinoAdventure] store ConsumeItem: RedPotion 100 골드, BluePotion 150 골드 (gold 1000)\n", output);
            Assert.Contains("[DinoAdventure] picked BluePotion for 150, blue potions 1\n", output);
            Assert.Contains("[DinoAdventure] buy BluePotion: BluePotion를(을) 구입하시겠습니까? -> gold 850, blue potions 2\n", output);
            Assert.Contains("[DinoAdventure] buy BluePotion: BluePotion를(을) 구입하시겠습니까? -> gold 100, blue potions 7\n", output);
            Assert.Contains("[DinoAdventure] buy BluePotion: 골드가 부족합니다. (gold 100, blue potions 7)", output);
            Assert.Contains("[DinoAdventure] picked BluePotion for 70", output);
            Assert.Contains("[DinoAdventure] sell BluePotion: BluePotion를(을) 판매하시겠습니까? -> gold 170, blue potions 6", output);
        }

        // With every storage slot taken, a potion the gold pays for is refused for want of room.
        [Fact]
        public void StoreRefusesABuyWhenTheStorageIsFull()
        {
            var output = job("store-full");
            Assert.Contains("[DinoAdventure] storage full: 25 of 25 slots, gold 1000", output);
            Assert.Contains("[DinoAdventure] buy RedPotion: 저장 공간이 부족합니다. (gold 1000)", output);
        }

        // The mailbox lists the received mails; one is read, one removed (after asking); the sent tab lists the sent mail;
        // a mail written to a player by name (after asking) is sent and the sent tab opens (one to a name no player has is
        // refused); removing all (after asking) keeps only the mail that carries an item.
        [Fact]
        public void MailboxListsReadsRemovesWritesAndRemovesAll()
        {
            var output = job("mail");
            Assert.Contains("[DinoAdventure] mailbox Receive: TestUser1: 안녕~ | TestUser2: 헬로우~ | TestUser3: 아이템~", output);
            Assert.Contains("[DinoAdventure] read: TestUser1: 안녕~, state Read", output);
            Assert.Contains("[DinoAdventure] remove: 선택한 메일을 삭제 하시겠습니까? -> TestUser1: 안녕~ | TestUser3: 아이템~, kept False", output);
            Assert.Contains("; opened to TestUser4", output);
            Assert.Contains("[DinoAdventure] send to Nobody: 메일을 보내시겠습니까? -> tab Send, refused Nobody가 존재하지 않습니다.", output);
            Assert.Contains("[DinoAdventure] send to TestFriend1: 메일을 보내시겠습니까? -> tab Send, refused False", output);
            Assert.Contains("[DinoAdventure] remove all asked True", output);
            Assert.Contains("[DinoAdventure] removed all: TestUser3: 아이템~", output);
        }

        // The friend window lists the player's friends; the making-friends tab lists the requests (buttons to answer only
        // on the one received) and the players found by name; a request sent to one found joins the requests and leaves
        // the found list; a friend talk is listed in the talk tab.
        [Fact]
        public void FriendWindowListsFindsSendsARequestAndTalks()
        {
            var output = job("friends");
            Assert.Contains("[DinoAdventure] friends MyFriends: TestFriend1, TestFriend2, TestFriend3", output);
            Assert.Contains("[DinoAdventure] friends MakeFriends: requests TestFriend5 (received), TestFriend4 (sent); found TestFriend11, TestFriend12", output);
            Assert.Contains("[DinoAdventure] find \"12\": TestFriend12", output);
            Assert.Contains("[DinoAdventure] request TestFriend12 -> requests TestFriend5 (received), TestFriend4 (sent),  (sent); found \n", output.Replace("\r", ""));
            Assert.Contains("[DinoAdventure] friend talk: dino: Want to hunt?, input \"\"", output);
        }

        // The guild window shows the player's guild and its members; a guild talk sent there comes back into its talk list.
        [Fact]
        public void GuildWindowShowsTheGuildAndItsTalk()
        {
            var output = job("guild");
            Assert.Contains("[DinoAdventure] guild GuildInfo: TestGuild \"Hello Guild\", rank -1, members 2, member rows 2", output);
            Assert.Contains("[DinoAdventure] guild talk: dino: Hunt at dawn", output);
        }

        // The friends window's requests: one received accepted, another refused, the one sent removed (the virtual
        // content server finds a request by its UserFriendID, as the client sends it); a received request names who asked.
        [Fact]
        public void FriendRequestsAreAcceptedRefusedAndRemoved()
        {
            var output = job("friendrequests");
            Assert.Contains("[DinoAdventure] requests: TestFriend5 (received), Dilo (received), TestFriend4 (sent)\n", output.Replace("\r", ""));
            Assert.Contains("[DinoAdventure] answered: TestFriend5와 친구가 되었습니다.", output);
            Assert.Contains("[DinoAdventure] requests: Dilo (received), TestFriend4 (sent); friends: TestFriend1, TestFriend2, TestFriend3, TestFriend5", output);
            Assert.Contains("[DinoAdventure] asked: Dilo의 초대를 거절 하시겠습니까?", output);
            Assert.Contains("[DinoAdventure] answered: Dilo의 친구 신청을 거절하였습니다.", output);
            Assert.Contains("[DinoAdventure] requests: TestFriend4 (sent); friends: TestFriend1, TestFriend2, TestFriend3, TestFriend5", output);
            Assert.Contains("[DinoAdventure] asked: TestFriend4친구를 삭제 하시겠습니까?", output);
            Assert.Contains("[DinoAdventure] requests: ; friends: TestFriend1, TestFriend2, TestFriend3, TestFriend5", output);
        }

        // The talk window: talk in each tab of its normal view (as text after the emoticon popup was closed), the bubble
        // over the speaker.
        [Fact]
        public void TalkInEachTabShowsABubbleOverTheSpeaker()
        {
            var output = job("talk");
            Assert.Contains("[DinoAdventure] talk window: Minimum shown True", output);
            foreach (var (tab, words) in new[] { ("All", "Hello village"), ("Whisper", "psst"), ("Guild", "Guild, gather"), ("System", "Server notice") })
                Assert.Contains("[DinoAdventure] talk tab " + tab + " (popup shown False): dino: " + words + "; bubble \"" + words + "\" over my avatar True", output);
            Assert.Contains("[DinoAdventure] talks sent as Text", output);
            Assert.Contains("[DinoAdventure] minimum view: dino: Hello village | dino: psst", output);
            Assert.Contains("[DinoAdventure] bubbles gone after 3 s", output);
        }
    
        // The dino book: its quest, story log, dinos and learning tabs.
        [Fact]
        public void DinoBookShowsQuestsStoryDinosAndLearning()
        {
            var output = job("dinobook");
            Assert.Contains("[DinoAdventure] dino book: tab Quest shown True, quests Find the nest: Look for the raptor nest by the river. | Dino friend: Make friends with a dino.", output);
            Assert.Contains("[DinoAdventure] story log shown True: Ep.1 제목, Ep.2 제목, Ep.3 제목, Ep.4 제목; picked: Ep.2 제목 스토리", output);
            Assert.Contains("[DinoAdventure] dinos shown True: Raptor, Raptor King; picked: A quick little hunter", output);
            Assert.Contains("[DinoAdventure] learning shown True: 1 1 / 10 0 0 0, bars 0 0 0.75 0 0 0", output);
        }
    
        // The quiz window: a random question from DaVirtualContentServer, answered (that server finds every answer correct),
        // then answered again.
        [Fact]
        public void QuizWindowAsksARandomQuestionAndTakesTheAnswer()
        {
            var output = job("quiz");
            Assert.Contains("[DinoAdventure] quiz shown True: 수학 문제 보기1 / 보기2 / 보기3 / 보기4", output);
            Assert.Contains("[DinoAdventure] answered view 2: correct, correct popup True, wrong popup False", output);
            Assert.Contains("[DinoAdventure] answered again view 3: correct", output);
            Assert.Contains("[DinoAdventure] popups closed: False", output);
        }
    
        // Quests: the ranger's NPC dialog (DaWindow_NpcDialog, the JWindow_NpcDialog the quest system opens), accepting
        // the quest 4103, the quest menu showing it in play, meeting the ranger again completing it, and its reward (a
        // Red Potion in the storage).
        [Fact]
        public void NpcDialogQuestIsAcceptedCompletedAndRewarded()
        {
            var output = job("quest");
            Assert.Contains("[DinoAdventure] ranger: Will you bring water to the well?, accept buttons True", output);
            Assert.Contains("[DinoAdventure] accepted: 퀘스트를 수락하였습니다., quest Village errand Play", output);
            Assert.Contains("[DinoAdventure] quest menu: Find the nest (in play), Dino friend (in play), Village errand (in play), no-quest message False", output);
            Assert.Contains("[DinoAdventure] ranger again: Thank you!, reward button True, quest QuestClear", output);
            Assert.Contains("[DinoAdventure] reward: RedPotion를 획득하였습니다., dialog shown False, red potions 1 -> 2", output);
        }

        // Dino hatching from the inventory: the client's Item/DinoHatching, answered by DaVirtualContentServer, hatches the
        // Dino Egg into the Raptor it links to, which joins the player's guards.
        [Fact]
        public void DinoEggHatchesIntoAGuard()
        {
            var output = job("hatch");
            Assert.Contains("[DinoAdventure] egg row: Dino Egg, guards Tyranno, Tricera, Tyranno, Tyranno", output);
            Assert.Contains("[DinoAdventure] hatched: guards Tyranno, Tricera, Tyranno, Tyranno, Raptor", output);
        }

        // Dino management (the player owns a Raptor): the dino list, the dino's info, placing it in a guard slot (over REST
        // and the virtual field server), the evolution quiz whose correct answer evolves it into Raptor King, which
        // evolves no further.
        [Fact]
        public void DinoIsPlacedInAGuardSlotAndEvolvedByTheQuiz()
        {
            var output = job("dinos");
            Assert.Contains("[DinoAdventure] dino list: Raptor\n", output.Replace("\r", ""));
            // The info tab shows the dino picked (not the player's own avatar, whose load could finish later).
            Assert.Contains("[DinoAdventure] dino info (tab DinoInfo): Raptor Lv:1, set shown True", output);
            Assert.Contains("[DinoAdventure] formation: 공룡 배치 성공, guard slot 0 True, village slot shown True, unset shown True", output);
            Assert.Contains("[DinoAdventure] evolution: Raptor -> Raptor King, pieces 0/20", output);
            Assert.Contains("[DinoAdventure] evolution quiz: 수학 문제", output);
            Assert.Contains("[DinoAdventure] evolved: 진화에 성공하였습니다., dinos Raptor, Raptor King", output);
            Assert.Contains("[DinoAdventure] dino list: Raptor King, popup shown False", output);
            // A dino at its last form leaves the popup closed, so no quiz evolves it into the last popup's target.
            Assert.Contains("[DinoAdventure] evolution of Raptor King: 더이상 진화할 수 없습니다., popup shown False", output);
        }

        // The battle window's quick slot 0 plays the skill the content server put in it, the sword's melee skill (the
        // slots were looked up by item keys, and the reply left the slot's skill out). The village's portal leads over TCP
        // into DinoAdventureServer's battle field (its scene held no template of that field).
        [Fact]
        public void BattleFieldQuickSlotUsesItsSkill()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DinoAdventureServer", "--port", port.ToString());
            server.WaitFor("[DinoAdventureServer] ready on port " + port, 60);
            var output = job("quickslot", "--server-port", port.ToString());
            Assert.Contains("[DinoAdventure] battle quick slot 0: skill Attack01, action Attack01\n", output.Replace("\r", ""));
        }

        // Costumes in the inventory: the hat put on from the costume tab goes on the head of the preview and of the
        // player's avatar and leaves the tab; a double click on the head slot takes it off both again.
        [Fact]
        public void CostumeIsPutOnAndTakenOffThePreviewAndThePlayersAvatar()
        {
            var output = job("costume");
            Assert.Contains("[DinoAdventure] costumes: preview's head none, mine none, head slot icon False, costume tab: Explorer Hat", output);
            Assert.Contains("[DinoAdventure] put on the hat: preview's head Explorer Hat, mine Explorer Hat, head slot icon True, costume tab: \n", output.Replace("\r", ""));
            Assert.Contains("[DinoAdventure] took off the hat: preview's head none, mine none, head slot icon False, costume tab: Explorer Hat", output);
        }

        // The guild notice (C2FS_GuildNotice) goes through DinoAdventureServer's dispatcher to the guild's members on the
        // server: the sender lists it in its guild talk, and another player (watching) receives it.
        [Fact]
        public void GuildNoticeReachesTheGuildThroughTheFieldServer()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DinoAdventureServer", "--port", port.ToString());
            server.WaitFor("[DinoAdventureServer] ready on port " + port, 60);
            using var other = new StartProcess("DinoAdventure", "--server-port", port.ToString(), "--login", "other:pw", "--watch");
            other.WaitFor("[DinoAdventure] watching in ", 90);
            var output = job("guildnotice", "--server-port", port.ToString());
            Assert.Contains("[DinoAdventure] guild notice: dino: Raid at dawn", output);
            other.WaitFor("[DinoAdventure] talk from dino: Raid at dawn", 30);
        }
    }
}
