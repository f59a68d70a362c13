// The host's part for the content client (ContentClient): the player who signs up, logs in and then uses, one after
// another, what the game offers through the content server, each through its JGameNetClient call. Each reply is
// printed as "[Content] Group/Action -> 'result' | what came back" (result '' is success).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zensator;
using Zensator.Game;

namespace Start
{
    /// <summary>
    /// Run makes each call through JGameNetClient or the root and prints the shared
    /// JNetDataCenter.ClientInstance after calls whose results land there; later steps use IDs and
    /// objects from earlier replies, so the order of steps matters.
    /// </summary>
    public static class ContentWalk
    {
        /// <summary>
        /// Used as the login ID, name and nickname of the new user, and as the part before the @ of
        /// the email checked at sign-up.
        /// </summary>
        public const string LoginId = "player1";

        /// <summary>
        /// The printed lines, in order.
        /// </summary>
        public static readonly List<string> Lines = new List<string>();

        /// <summary>
        /// Example: Show("Mail/Read", "", "x") writes [Content] Mail/Read -&gt; '' | x; with no
        /// what, the part from the bar on is left off. Each line goes both to Lines and to the
        /// console.
        /// </summary>
        static void Show(string call, string result, string what = "")
        {
            var line = $"[Content] {call} -> '{result}'" + (string.IsNullOrEmpty(what) ? "" : " | " + what);
            Lines.Add(line);
            Console.WriteLine(line);
        }

        // For the calls that answer with their data only (null when refused).
        static string Got(object value) => value != null ? "" : "null";

        /// <summary>
        /// Stops after printing a failed login. Later steps dereference earlier results without
        /// null checks (found[0], guard.NetData, sent.NetMail, quest, quiz), so a refused call
        /// there ends Run with an exception instead of a printed line.
        /// </summary>
        public static async Task Run(JGameClientRoot root)
        {
            // Lines is static, so it is emptied first to hold only this run's output.
            Lines.Clear();

            // Sign-up and login.
            Show("Authentication/SignUpCheckID", await JGameNetClient.SignUpCheckIDAsync(LoginId) ? "" : "taken");
            // A true reply means the ID or email is free and prints as ''; false prints 'taken'.
            Show("Authentication/SignUpCheckEmail", await JGameNetClient.SignUpCheckEmailAsync(LoginId + "@example.com") ? "" : "taken");
            // The password given here must match the one LoginAsync is called with just below.
            var newUser = new JNetData_User { LoginID = LoginId, Password = "secret", Name = LoginId, Nickname = LoginId };
            Show("Authentication/SignUp", await root.SignUpAsync(newUser));
            var login = await root.LoginAsync(LoginId, "secret");
            var center = JNetDataCenter.ClientInstance;
            // A non-empty login result ends the walk, since every later step needs the user and
            // avatar IDs from the data center.
            if (login != "")
            {
                Show("Authentication/Login", login);
                return;
            }
            // NetUserRecord and NetSchoolClass are read with ?. and may print empty here; the
            // other members are dereferenced directly.
            Show("Authentication/Login", login, $"user {center.NetUser.LoginID} (gold {center.NetUser.Gold}), avatar {center.MyAvatarKey}, "
                + $"{center.NetAvatarDetails.Count} avatars, {center.NetGuardAvatars.Count} guards, {center.NetFriends.Count} friends, "
                + $"{center.NetMails.Count} mails, guild {center.NetMyGuild.Name}, {center.Quests.Count} quests, "
                + $"record {center.NetUserRecord?.UserRecordID}, school class {center.NetSchoolClass?.SchoolClassID}");
            Show("Authentication/SecondPassword", await JGameNetClient.SecondPasswordAsync("1234"));
            // Both IDs are copied once; avatarID stays the login avatar throughout, even after
            // Avatar/New.
            long userID = center.UserID, avatarID = center.MyAvatarID;

            // Avatars.
            var avatars = await JGameNetClient.AvatarListAsync(userID);
            Show("Avatar/List", avatars.Result, string.Join(", ", avatars.Datas.Select(a => a.Avatar.AvatarKey)));
            var avatar = await JGameNetClient.GetAvatar(avatarID);
            Show("Avatar/GetAvatar", avatar.Result, $"avatar {avatar.NetData?.AvatarID} key {avatar.NetData?.AvatarKey}");
            var detail = await JGameNetClient.GetAvatarDetail(avatarID);
            var items = detail.NetData?.ItemInventory;
            Show("Avatar/GetAvatarDetail", detail.Result, $"{items?.AllStorageItems.Count()} items, "
                + $"{detail.NetData?.SkillInventory.SkillCount} skills, weapon {items?.CurrentWeapon?.ItemKey}");
            // Creates an avatar named Second with key 21000001; the next step removes it by that
            // same name.
            var newAvatar = await JGameNetClient.NewAvatarAsync(new JNetData_NewAvatar { UserID = userID, AvatarKey = 21000001, Name = "Second" });
            Show("Avatar/New", newAvatar.Result, $"{newAvatar.NetData?.Avatar.AvatarName} key {newAvatar.NetData?.Avatar.AvatarKey}");
            Show("Avatar/Remove", await JGameNetClient.RemoveAvatarAsync(userID, "Second"));
            Show("Avatar/UpdateLevel", Got(await JGameNetClient.UpdateLevel(avatarID, 2, 10)));

            // Guards.
            var guards = await JGameNetClient.GuardAvatarListAsync(userID);
            Show("Avatar/ListGuardAvatar", guards.Result, string.Join(", ", guards.Values.Select(a => a.Avatar.AvatarKey)));
            var guard = await JGameNetClient.NewGuardAvatarAsync(userID, 22000003);
            Show("Avatar/NewGuardAvatar", guard.Result, $"key {guard.NetData?.Avatar.AvatarKey}, {guard.NetData?.Avatar.ControllerType}");
            // Both calls use the Guid returned by NewGuardAvatar, putting that guard in formation
            // 1 and then removing it.
            Show("Avatar/SetGuardAvatarFormation", await JGameNetClient.SetGuardAvatarFormation(userID, 1, guard.NetData.Avatar.Guid));
            Show("Avatar/RemoveGuardAvatar", await JGameNetClient.RemoveGuardAvatarAsync(userID, guard.NetData.Avatar.Guid));

            // Friends: find one, ask them, answer the one who asked, then part with a friend.
            var found = await JGameNetClient.FindFriends("TestFriend1");
            Show("UserFriend/FindFriends", Got(found), string.Join(", ", found.Select(f => f.FriendNickname)));
            // Asks the first match from FindFriends, so the search must have found at least one
            // user.
            Show("UserFriend/RequestFriend", await JGameNetClient.RequestFriend(found[0].FriendID), Friends(center));
            // Picks the request entry whose FriendID is this user; First throws if
            // center.NetFriends has none, and its UserID is later the mail receiver.
            var asking = center.NetFriends.First(f => f.State == eUserFriendState.Request && f.FriendID == userID);
            Show("UserFriend/ResponseFriend", await JGameNetClient.ResponseFriend(asking.UserFriendID, true), Friends(center));
            // Removes whichever entry is first in center.NetFriends after the response, not
            // necessarily the one just answered.
            Show("UserFriend/Remove", await JGameNetClient.RemoveFriend(center.NetFriends[0].UserFriendID), Friends(center));
            Show("UserFriend/GetFriends", await JGameNetClient.GetFriends(), Friends(center));

            // Mail.
            var mails = await JGameNetClient.GetMails();
            // GetMails returns only a result string; the mails printed are read from
            // center.NetMails.
            Show("Mail/List", mails, string.Join(", ", center.NetMails.Select(m => $"{m.SenderName}: {m.Message} ({m.Items.Count} items)")));
            // The first mail that carries items is read and its items taken; the same mail is
            // removed by ID further down.
            var mail = center.NetMails.First(m => m.Items.Count > 0);
            Show("Mail/Read", await JGameNetClient.ReadMail(mail.MailID));
            Show("Mail/ReceiveItem", await JGameNetClient.ReceiveMailItem(mail.MailID));
            var letter = new JNetData_Mail { SenderUserID = userID, ReceiverUserID = asking.UserID, Title = "Hi", Message = "Thanks!" };
            var sent = await JGameNetClient.NewMail(letter);
            Show("Mail/NewMail", sent.Result, $"{sent.NetMail?.Title}: {sent.NetMail?.Message}");
            // The mail returned by NewMail is marked read locally and sent back through
            // UpdateMail.
            sent.NetMail.State = eMailState.Read;
            Show("Mail/Update", Got(await JGameNetClient.UpdateMail(sent.NetMail)));
            Show("Mail/ReceiveAllItems", await JGameNetClient.ReceiveAllMailItems());
            // The single removal runs before RemoveAll, on the mail whose items were taken.
            Show("Mail/Remove", await JGameNetClient.RemoveMail(mail.MailID));
            Show("Mail/RemoveAll", await JGameNetClient.RemoveAllMail());

            // Guild.
            Show("Guild/GetGuild", await JGameNetClient.GetMyGuild(), $"{center.NetMyGuild.Name}, {center.NetMyGuild.Members.Count} members");
            // Sets this user's own guild state to DropOut; the member list printed next is read
            // from center after the call.
            var member = await JGameNetClient.ChangeGuildMemberState(userID, eGuildUserState.DropOut);
            var members = string.Join(", ", center.NetMyGuild.Members.Select(m => $"{m.UserID}={m.UserState}"));
            Show("Guild/ChangeMemberState", Got(member), $"{member?.UserState}; members {members}");

            // Store: buy two red potions (item 1000), sell one of them back.
            var store = await JGameNetClient.GetStoreItems();
            var onSale = string.Join(", ", store.Select(s => $"{s.StoreItemID}:{s.ItemKey} at {s.BuyPrice}"));
            Show("(store list, from the Item rows)", Got(store), onSale);
            // Looks up the store entry for item key 1000; First throws when the store list has
            // none.
            var storeItem = await JGameNetClient.GetStoreItem(store.First(s => s.ItemKey == 1000).StoreItemID);
            Show("Item/GetStoreItem", Got(storeItem), $"{storeItem?.StoreItemID}:{storeItem?.ItemKey}");
            // Buys 2 of that entry for the login avatar; the gold printed is center.NetUser.Gold
            // after the purchase.
            var bought = await JGameNetClient.BuyItem(userID, avatarID, storeItem, 2);
            Show("Item/Buy", Got(bought), $"item {bought?.ItemKey} x{bought?.ItemCount} in slot {bought?.SlotIndex}, gold {center.NetUser.Gold}");
            // Sells 1 of the bought item; bought.ItemCount is read after the call, and a null
            // result prints as ''.
            Show("Item/Sell", await JGameNetClient.SellItem(userID, avatarID, bought, 1) ?? "", $"{bought.ItemCount} left, gold {center.NetUser.Gold}");

            // Inventory.
            Show("Item/NewItemInventory", Got(await JGameNetClient.NewItemInventory(avatarID)));
            var inventory = await JGameNetClient.GetItemInventory(avatarID);
            Show("Item/GetItemInventory", Got(inventory), string.Join(", ", inventory.AllStorageItems.Select(i => $"{i.SlotIndex}:{i.ItemKey}")));
            // Adds 3 of item 1001; the object returned is used again to fetch it by ItemID and to
            // remove all 3 at the end of this section.
            var added = await JGameNetClient.AddStorageItem(avatarID, 1001, 3);
            Show("Item/AddStorageItem", Got(added), $"item {added?.ItemKey} x{added?.ItemCount} in slot {added?.SlotIndex}");
            var stored = await JGameNetClient.GetStorageItem(added.ItemID);
            Show("Item/GetStorageItem", Got(stored), $"item {stored?.ItemKey} x{stored?.ItemCount}");
            // The weapon is taken from center.NetItemInventory, not from the inventory fetched
            // above, and the same object is reinforced and then sent to UpdateEquipItemSlot.
            var weapon = center.NetItemInventory.CurrentWeapon;
            var reinforced = await JGameNetClient.ReinforceItem(weapon);
            Show("Item/Reinforce", Got(reinforced), $"item {reinforced?.ItemKey}");
            Show("Item/UpdateEquipItemSlot", await JGameNetClient.UpdateEquipItemSlot(weapon));
            // Removes the 3 added, then counts what is left in center.NetItemInventory; a null
            // result prints as ''.
            Show("Item/RemoveStorageItem", await JGameNetClient.RemoveStorageItem(added, 3) ?? "", $"{center.NetItemInventory.AllStorageItems.Count()} items left");

            // Skills.
            Show("Skill/NewSkillInventory", Got(await JGameNetClient.NewSkillInventory(avatarID)));
            var skills = await JGameNetClient.GetSkillInventory(avatarID);
            Show("Skill/GetSkillInventory", Got(skills), string.Join(", ", skills.Skills.Values.Select(s => s.SkillKey)));
            var skill = await JGameNetClient.AddSkill(avatarID, 30001001, 0);
            Show("Skill/AddSkill", Got(skill), $"skill {skill?.SkillKey} level {skill?.SkillLevel}");

            // Quests.
            Show("Quest/List", await JGameNetClient.GetMyQuests(), string.Join(", ", center.Quests.Select(q => q.QuestKey)));
            // Starts quest 4001 in Play; the returned object is then set to QuestClear and sent to
            // UpdateQuest.
            var quest = await JGameNetClient.NewQuest(new JNetData_Quest { UserID = userID, QuestKey = 4001, State = eQuestState.Play });
            Show("Quest/NewQuest", Got(quest), $"quest {quest?.QuestKey} {quest?.State}");
            quest.State = eQuestState.QuestClear;
            var updated = await JGameNetClient.UpdateQuest(quest);
            Show("Quest/Update", Got(updated), $"quest {updated?.QuestKey} {updated?.State}");

            // School class and quiz.
            var schoolClass = await JGameNetClient.GetOrNewSchoolClass("Central School", 3, 2);
            Show("SchoolClass/GetOrNew", Got(schoolClass),
                $"class {schoolClass?.SchoolClassID}: {schoolClass?.School} {schoolClass?.Grade}-{schoolClass?.Class1}");
            // Fetches the class again by the ID that GetOrNewSchoolClass returned.
            Show("SchoolClass/Get", Got(await JGameNetClient.GetSchoolClass(schoolClass.SchoolClassID)));
            var quizzes = await JGameNetClient.GetRandomQuiz(userID, 1);
            // Takes the first quiz, or null when Values is null or empty; CheckAnswer then sends
            // that quiz's own Answer.
            var quiz = quizzes.Values?.FirstOrDefault();
            Show("Quiz/RandomQuiz", quizzes.Result, $"{quiz?.Question} {string.Join("/", quiz?.Views ?? new string[0])}");
            Show("Quiz/CheckAnswer", await JGameNetClient.CheckAnswer(userID, quiz.QuizID, quiz.Answer), "answer " + quiz.Answer);

            // User record.
            Show("User/GetUserRecord", await JGameNetClient.GetUserRecord(), $"record {center.NetUserRecord.UserRecordID}");
            // Sets count 3 for key 22000002 in the local record before sending it; the reply
            // prints each pair as keyxcount, for example 22000002x3.
            center.NetUserRecord.MonsterKillCount[22000002] = 3;
            var record = await JGameNetClient.UpdateUserRecord(center.NetUserRecord);
            // A null reply prints an empty kill list.
            var kills = record?.MonsterKillCount.Select(k => $"{k.Key}x{k.Value}") ?? new string[0];
            Show("User/UpdateUserRecord", Got(record), "kills " + string.Join(", ", kills));
            // Sends back the gold the client already holds in center.NetUser.
            Show("User/UpdateGold", Got(await JGameNetClient.UpdateGold(center.NetUser.Gold)));
        }

        // Each as "user -> friend: state" (a friend asked for by ID only has no nickname yet).
        static string Friends(JNetDataCenter center)
        {
            // Example: a pending request from player1 to a friend with ID 7 and no nickname prints
            // as player1 -> 7: Request.
            return string.Join(", ", center.NetFriends.Select(f => $"{f.UserNickname} -> {f.FriendNickname ?? f.FriendID.ToString()}: {f.State}"));
        }
    }
}
