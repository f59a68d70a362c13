using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Start;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Tests
{
    // The game client's content-server calls (JGameNetClient) answered in-process by JVirtualContentServer.
    public class ContentServerTest : IDisposable
    {
        public ContentServerTest() => resetVirtualServer();

        public void Dispose()
        {
            Frames.Reset();
            resetVirtualServer();
        }

        // The virtual server is a static handler with static test data that each new server appends to: both are
        // dropped, so that each test's client installs one server with one set of data (and later tests that send
        // web requests reach the network again).
        static void resetVirtualServer()
        {
            Frames.ResetVirtualContentServer();
        }

        static T Await<T>(Task<T> task)
        {
            Frames.RunUntil(() => task.IsCompleted);
            return task.Result;
        }

        // The ContentClient scene's client, logged in as player1; with a server given, that one is the content server
        // (as a game's root installs its own before the generic root would).
        static JGameClientRoot LoggedIn(JVirtualContentServer server = null)
        {
            var root = Client(server);
            Assert.Equal("", Await(root.LoginAsync("player1", "secret")));
            return root;
        }

        static JGameClientRoot Client(JVirtualContentServer server = null)
        {
            JBestWebRequest.CustomWebMessageHandler = server;
            return Scenes.ContentClientRoot();
        }

        static JNetDataCenter Center => JNetDataCenter.ClientInstance;

        // A game's server that refuses one call, answering the rest as the generic one does.
        class RefusingServer : JVirtualContentServer
        {
            readonly string _refused;

            public RefusingServer(string refused) => _refused = refused;

            public override string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
            {
                return method_name == _refused ? Result("Refused") : base.OnMessage(httpMethod, method_name, json, parameters);
            }
        }

        // `start ContentClient`: the player signs up, logs in and walks every call; each is answered with success,
        // and what comes back is what the virtual server holds.
        [Fact]
        public void ContentClientSignsUpLogsInAndEveryCallIsAnswered()
        {
            using var client = new StartProcess("ContentClient");
            client.WaitFor("[Content] User/UpdateGold", 60);
            var lines = client.Output.Where(l => l.StartsWith("[Content] ")).ToList();

            Assert.Equal(54, lines.Count);
            Assert.All(lines, line => Assert.Matches(@" -> '(|ok|correct)'", line));
            Assert.DoesNotContain(client.Output, line => line.Contains("Exception") || line.Contains("NotImplemented"));
            Assert.Contains(lines, l => l.StartsWith("[Content] Authentication/Login -> '' | user player1 (gold 1000), avatar 22000110, "
                + "2 avatars, 4 guards, 5 friends, 4 mails, guild TestGuild, "));
            Assert.Contains("[Content] Avatar/New -> '' | Second key 21000001", lines);
            Assert.Contains("[Content] Item/Buy -> '' | item 1000 x2 in slot 2, gold 800", lines);
            Assert.Contains("[Content] Item/Sell -> '' | 1 left, gold 850", lines);
            Assert.Contains("[Content] Quest/Update -> '' | quest 4001 QuestClear", lines);
        }

        #region Replies
        // A name the server has no case for is answered with an error status, which every reply parser reads (the
        // plain one failed on the empty reply it used to get).
        [Fact]
        public void UnhandledNameGivesAnErrorReply()
        {
            Client();

            var typed = Await(JBestWebRequest.GetWebMessage<JNetData_User>("Nothing/Here", new[] { "userID", "1" }));
            Assert.Equal("NotImplemented:Nothing/Here", typed.Result);
            Assert.Null(typed.Value);
            var plain = Await(JBestWebRequest.SendWebMessage(eWebRequestMethod.Delete, "Nothing/Here", new[] { "id", "1" }));
            Assert.Equal("NotImplemented:Nothing/Here", plain);
            Assert.Equal("NotImplemented:Nothing/Here", Await(JBestWebRequest.PostWebMessage("Nothing/Here", new { ID = 1 })));
        }

        // A reply without data is a success all the same, to the plain parser too (ID check, avatar removal).
        [Fact]
        public void ReplyWithoutDataIsASuccess()
        {
            Client();

            Assert.True(Await(JGameNetClient.SignUpCheckIDAsync("player1")));
            Assert.Equal("ok", Await(JGameNetClient.RemoveAvatarAsync(1, "Second")));
        }
        #endregion

        #region Sign-up and login
        // Sign-up comes before any login, when the client has no user yet.
        [Fact]
        public void SignUpBeforeLoginIsAnswered()
        {
            var root = Client();

            Assert.Equal("", Await(root.SignUpAsync(new JNetData_User { LoginID = "newcomer", Password = "pw" })));
            Assert.Null(root.MyUser);
        }

        // A refused login step stops the login with the server's status: the login itself (no user is made) or a
        // later step that fills the client's cache.
        [Theory]
        [InlineData("Authentication/Login")]
        [InlineData("Avatar/List")]
        public void RefusedLoginStepStopsTheLogin(string refused)
        {
            var root = Client(new RefusingServer(refused));

            Assert.Equal("Refused", Await(root.LoginAsync("player1", "secret")));
            Assert.Equal(refused == "Authentication/Login", root.MyUser == null);
        }
        #endregion

        #region Avatars
        [Fact]
        public void UnknownAvatarIsNotFound()
        {
            LoggedIn();

            Assert.Equal(("NotFound", null), Await(JGameNetClient.GetAvatar(12345)));
            Assert.Equal(("NotFound", null), Await(JGameNetClient.GetAvatarDetail(12345)));
            Assert.Equal(Center.MyAvatarID, Await(JGameNetClient.GetAvatarDetail(Center.MyAvatarID)).NetData.Avatar.AvatarID);
        }

        // The new avatar is of the key and name asked for.
        [Fact]
        public void NewAvatarIsOfTheKeyAsked()
        {
            LoggedIn();

            var asked = new JNetData_NewAvatar { UserID = Center.UserID, AvatarKey = 21000002, Name = "Third" };
            var made = Await(JGameNetClient.NewAvatarAsync(asked));

            Assert.Equal("", made.Result);
            Assert.Equal((21000002, "Third"), (made.NetData.Avatar.AvatarKey, made.NetData.Avatar.AvatarName));
        }
        #endregion

        #region Friends and guild
        // Asking someone not yet on the list adds them as asked; the answer to a request is read from its own field.
        [Fact]
        public void FriendRequestIsAddedAndAnswered()
        {
            LoggedIn();
            var found = Await(JGameNetClient.FindFriends("TestFriend12"));
            var asking = Center.NetFriends.Single(f => f.State == eUserFriendState.Request && f.FriendID == Center.UserID);

            Assert.Equal(new[] { "TestFriend12" }, found.Select(f => f.FriendNickname));
            Assert.Equal("", Await(JGameNetClient.RequestFriend(found[0].FriendID)));
            Assert.Equal(eUserFriendState.Request, Center.NetFriends.Single(f => f.FriendID == found[0].FriendID).State);
            Assert.Equal("", Await(JGameNetClient.ResponseFriend(asking.UserFriendID, true)));
            Assert.Equal(eUserFriendState.Friend, Center.NetFriends.Single(f => f.FriendID == asking.FriendID).State);
            Assert.Equal("", Await(JGameNetClient.ResponseFriend(asking.UserFriendID, false)));
            Assert.Equal(eUserFriendState.NONE, Center.NetFriends.Single(f => f.FriendID == asking.FriendID).State);
        }

        [Fact]
        public void UnknownFriendIsNotFound()
        {
            LoggedIn();
            int count = Center.NetFriends.Count;

            Assert.Equal("NotFound", Await(JGameNetClient.ResponseFriend(12345, true)));
            Assert.Equal("NotFound", Await(JGameNetClient.RemoveFriend(12345)));
            Assert.Equal(count, Center.NetFriends.Count);
            Assert.Equal("", Await(JGameNetClient.RemoveFriend(Center.NetFriends[0].UserFriendID)));
            Assert.Equal(count - 1, Center.NetFriends.Count);
        }

        // The changed member takes that member's place in the cached guild, not another's.
        [Fact]
        public void GuildMemberStateChangesThatMember()
        {
            LoggedIn();
            var members = Center.NetMyGuild.Members;

            Assert.Equal(eGuildUserState.DropOut, Await(JGameNetClient.ChangeGuildMemberState(10, eGuildUserState.DropOut)).UserState);
            Assert.Null(Await(JGameNetClient.ChangeGuildMemberState(12345, eGuildUserState.DropOut)));
            Assert.Equal(new[] { (Center.UserID, eGuildUserState.GuildMember), (10L, eGuildUserState.DropOut) },
                members.Select(m => (m.UserID, m.UserState)));
        }
        #endregion

        #region Store and inventory
        // The store the client lists from the Item rows is the server's: each entry is bought by its ID. Buying takes
        // the price of every item bought, and the item lands in the slot the server keeps it in.
        [Fact]
        public void BoughtItemsArePaidEachAndKeptInTheSameSlots()
        {
            LoggedIn();
            var store = Await(JGameNetClient.GetStoreItems());

            var served = store.Select(s => Await(JGameNetClient.GetStoreItem(s.StoreItemID)));
            Assert.Equal(store.Select(s => (s.StoreItemID, s.ItemKey)), served.Select(s => (s.StoreItemID, s.ItemKey)));
            var potion = store.Single(s => s.ItemKey == 1001);
            var first = Await(JGameNetClient.BuyItem(Center.UserID, Center.MyAvatarID, potion, 3));
            var second = Await(JGameNetClient.BuyItem(Center.UserID, Center.MyAvatarID, potion, 1));

            Assert.Equal(1000 - 4 * 150, Center.NetUser.Gold);
            Assert.Equal((1001, 3f), (first.ItemKey, first.ItemCount));
            Assert.NotEqual(first.SlotIndex, second.SlotIndex);
            var kept = Await(JGameNetClient.GetItemInventory(Center.MyAvatarID));
            Assert.Equal(Slots(kept), Slots(Center.NetItemInventory));
        }

        static IEnumerable<(int, long, int)> Slots(JNetData_ItemInventory inventory) => inventory.AllStorageItems.Select(i => (i.SlotIndex, i.ItemID, i.ItemKey));

        [Fact]
        public void BuyingOrSellingWhatIsNotThereIsRefused()
        {
            LoggedIn();
            var notSold = new JNetData_StoreItem { StoreItemID = 12345, ItemKey = 1001 };
            var notHeld = new JNetData_Item { ItemID = 12345, ItemKey = 1001, ItemCount = 1 };

            Assert.Null(Await(JGameNetClient.GetStoreItem(12345)));
            Assert.Null(Await(JGameNetClient.BuyItem(Center.UserID, Center.MyAvatarID, notSold, 1)));
            Assert.Equal("NotFound", Await(JGameNetClient.SellItem(Center.UserID, Center.MyAvatarID, notHeld, 1)));
            Assert.Equal("NotFound", Await(JGameNetClient.RemoveStorageItem(notHeld, 1)));
            Assert.Null(Await(JGameNetClient.GetStorageItem(12345)));
            Assert.Equal(1000, Center.NetUser.Gold);
        }

        // An item added to storage is found again by its ID; reinforcing finds the item it names.
        [Fact]
        public void StorageItemIsFoundByItsID()
        {
            LoggedIn();

            var added = Await(JGameNetClient.AddStorageItem(Center.MyAvatarID, 1000, 2));
            Assert.Equal((1000, 2f), (Await(JGameNetClient.GetStorageItem(added.ItemID)).ItemKey, added.ItemCount));
            Assert.Same(added, Center.NetItemInventory.GetStorageItem(added.SlotIndex));
            Assert.Equal(100061, Await(JGameNetClient.ReinforceItem(Center.NetItemInventory.CurrentWeapon)).ItemKey);
        }

        // With every storage slot taken, a weapon that storage does not hold is not put on over the worn one, which no
        // slot could take; a stored one, also as the copy an equip notice carries, leaves its slot to the worn one.
        [Fact]
        public void WornWeaponIsKeptWhenStorageIsFull()
        {
            LoggedIn();
            var inventory = Center.NetItemInventory;
            var worn = inventory.RightHandWeapon;
            while (inventory.AddStorageItem(new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100051 })) { }
            var stored = inventory.GetStorageItem(24);

            Assert.False(inventory.SetEquipItem(eEquipItemSlot.RightHand, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100051 }));
            Assert.Same(worn, inventory.RightHandWeapon);
            var copy = new JNetData_Item { ItemID = stored.ItemID, ItemKey = 100051, SlotLocation = eInvenSlotLocation.C9IL_ITEM_EQUIP };
            Assert.True(inventory.SetEquipItem(eEquipItemSlot.RightHand, copy));
            Assert.Equal((copy, worn), (inventory.RightHandWeapon, inventory.GetStorageItem(24)));
        }

        // An item that main storage holds, added to a smaller group, is written back in its own slot and no other.
        [Fact]
        public void HeldItemAddedToAnotherGroupStaysInItsOwnSlot()
        {
            LoggedIn();
            var inventory = Center.NetItemInventory;
            var held = inventory.GetStorageItem(3);
            inventory.ExtendStorageSlots(1, 2);

            Assert.True(inventory.AddStorageItem(1, held));
            Assert.Equal((held, 2), (inventory.GetStorageItem(3), inventory.GetEmptyStorageSlotCount(1)));
        }
        #endregion

        #region Skills, quests, quiz
        [Fact]
        public void SkillInventoryAndNewSkillAreAnswered()
        {
            LoggedIn();

            Assert.Equal(6, Await(JGameNetClient.NewSkillInventory(Center.MyAvatarID)).SkillCount);
            Assert.Equal(30001011, Await(JGameNetClient.AddSkill(Center.MyAvatarID, 30001011, 0)).SkillKey);
        }

        // A new quest gets its ID from the server; updating a quest the server does not have is refused.
        [Fact]
        public void QuestIsUpdatedOnlyOnceMade()
        {
            LoggedIn();
            var quest = new JNetData_Quest { UserID = Center.UserID, QuestKey = 4001, State = eQuestState.Play };

            Assert.Null(Await(JGameNetClient.UpdateQuest(quest)));
            var made = Await(JGameNetClient.NewQuest(quest));
            made.State = eQuestState.QuestClear;
            Assert.Equal(eQuestState.QuestClear, Await(JGameNetClient.UpdateQuest(made)).State);
        }

        [Fact]
        public void QuizAnswerIsJudged()
        {
            LoggedIn();
            var quiz = Await(JGameNetClient.GetRandomQuiz(Center.UserID, 1)).Values.Single();

            Assert.Equal("correct", Await(JGameNetClient.CheckAnswer(Center.UserID, quiz.QuizID, quiz.Answer)));
            Assert.Equal("wrong", Await(JGameNetClient.CheckAnswer(Center.UserID, quiz.QuizID, quiz.Answer + 1)));
            Assert.Equal("NotFound", Await(JGameNetClient.CheckAnswer(Center.UserID, 12345, 1)));
            Assert.Null(Await(JGameNetClient.GetSchoolClass(12345)));
        }
        #endregion
    }
}
