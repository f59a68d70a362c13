/*
 * Answers web requests locally with fixed test data. The constructor fills the static collections
 * on JVirtualContentServer with one test user and one avatar, plus friends, friend search results,
 * mails, quests, a guild, a field server, a field, a game room and store items. OnMessage returns
 * canned replies for four method names and passes every other name to the base handler. Test
 * avatars get four storage items and six skills. selectItem equips one item and, through
 * registerQuickSlots, fills twenty quick slots with the skills that match its weapon type. DfRoot
 * installs this handler when the virtual content server setting is on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensator.Game.DreamFantasia
{
    public class DfVirtualContentServer : JVirtualContentServer
    {
        /// <summary>
        /// The collections filled here are static members of JVirtualContentServer, so all
        /// instances share the same data.
        /// </summary>
        public DfVirtualContentServer()
        {
            InitializeTestNetDatas();
        }

        /// <summary>
        /// 테스트용 넷데이터들 초기화
        /// </summary>
        public override void InitializeTestNetDatas()
        {
            // The user must exist first, because every record below is keyed to its UserID,
            // Nickname or Name.
            JVirtualContentServer.NetUser = JVirtualContentServer.MakeNetUser("test1");

            JVirtualContentServer.NetAvatars.Add(MakeTestAvatar1(JVirtualContentServer.NetUser.UserID));
            // The active avatar is read from index 0, the first avatar in NetAvatars.
            JVirtualContentServer.NetUser.ActiveAvatarID = JVirtualContentServer.NetAvatars[0].Avatar.AvatarID;

            var avatarInfo = JVirtualContentServer.NetAvatars[0].Avatar;
            // The first four friend records put the test user as the first party and a new
            // TestFriend ID as the second. Three of them have state Friend and the fourth has
            // state Request.
            JVirtualContentServer.NetFriends.Add(JVirtualContentServer.MakeNetFriend(JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Nickname, avatarInfo.AvatarKey
                                                        , eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend1", 21000001));
            JVirtualContentServer.NetFriends.Add(JVirtualContentServer.MakeNetFriend(JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Nickname, avatarInfo.AvatarKey
                                                        , eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend2", 21000002));
            JVirtualContentServer.NetFriends.Add(JVirtualContentServer.MakeNetFriend(JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Nickname, avatarInfo.AvatarKey
                                                        , eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend3", 21000001));
            JVirtualContentServer.NetFriends.Add(JVirtualContentServer.MakeNetFriend(JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Nickname, avatarInfo.AvatarKey
                                                        , eUserFriendState.Request, JUniqueID.NewID(), "TestFriend4", 21000002));
            // This record swaps the two parties compared with the four above: TestFriend5 comes
            // first and the test user second, with state Request.
            JVirtualContentServer.NetFriends.Add(JVirtualContentServer.MakeNetFriend(JUniqueID.NewID(), "TestFriend5", 21000001
                                                        , eUserFriendState.Request, JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Nickname, avatarInfo.AvatarKey));

            // Friend search results leave the first party blank (0, "" and key 0) and use state
            // None, so each one only describes a user who can be found.
            JVirtualContentServer.NetFindFriends.Add(JVirtualContentServer.MakeNetFriend(0, "", 0, eUserFriendState.None, JUniqueID.NewID(), "TestFriend11", 21000001));
            JVirtualContentServer.NetFindFriends.Add(JVirtualContentServer.MakeNetFriend(0, "", 0, eUserFriendState.None, JUniqueID.NewID(), "TestFriend12", 21000002));

            // The first three mails come from a TestUser and are addressed to the test user. The
            // third differs from the others only in its message text and a final argument of 1
            // instead of 0.
            JVirtualContentServer.NetMails.Add(JVirtualContentServer.MakeNetMail(JUniqueID.NewID(), "TestUser1", 21000001, JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Name, avatarInfo.AvatarKey, "안녕~", 0));
            JVirtualContentServer.NetMails.Add(JVirtualContentServer.MakeNetMail(JUniqueID.NewID(), "TestUser2", 21000002, JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Name, avatarInfo.AvatarKey, "헬로우~", 0));
            JVirtualContentServer.NetMails.Add(JVirtualContentServer.MakeNetMail(JUniqueID.NewID(), "TestUser3", 21000001, JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Name, avatarInfo.AvatarKey, "아이템~", 1));
            // The parties are reversed here: the test user is the first party and TestUser4 the
            // second.
            JVirtualContentServer.NetMails.Add(JVirtualContentServer.MakeNetMail(JVirtualContentServer.NetUser.UserID, JVirtualContentServer.NetUser.Name, avatarInfo.AvatarKey, JUniqueID.NewID(), "TestUser4", 21000002, "안녕~", 0));

            // Quests 1 and 2 are of type Mission, and quests 3 and 4 are of type Normal.
            JVirtualContentServer.NetQuests.Add(JVirtualContentServer.MakeNetQuest(JVirtualContentServer.NetUser.UserID, 1, eQuestType.Mission, "퀘스트1", "설명 설명~~1"));
            JVirtualContentServer.NetQuests.Add(JVirtualContentServer.MakeNetQuest(JVirtualContentServer.NetUser.UserID, 2, eQuestType.Mission, "퀘스트2", "설명 설명~~2"));
            JVirtualContentServer.NetQuests.Add(JVirtualContentServer.MakeNetQuest(JVirtualContentServer.NetUser.UserID, 3, eQuestType.Normal, "업적1", "설명 설명~~3"));
            JVirtualContentServer.NetQuests.Add(JVirtualContentServer.MakeNetQuest(JVirtualContentServer.NetUser.UserID, 4, eQuestType.Normal, "업적2", "설명 설명~~4"));

            JVirtualContentServer.NetGuild = JVirtualContentServer.MakeNetGuild(JVirtualContentServer.NetUser.UserID);
            JVirtualContentServer.NetServerInfo = JVirtualContentServer.MakeNetFieldServer(1);
            // The field takes its server ID from NetServerInfo, so the field server must be
            // created on the line above before this one.
            JVirtualContentServer.NetField = JVirtualContentServer.MakeNetField(JVirtualContentServer.NetServerInfo.ServerID);
            JVirtualContentServer.NetGameRoom = JVirtualContentServer.MakeNetGameRoom();

            InitStoreNetItems();
        }

        /// <summary>
        /// Builds a player avatar with key 22000110 and its own new AvatarID, on team 1 with 10 of
        /// 100 skill points.
        /// </summary>
        public static JNetData_AvatarDetail MakeTestAvatar1(long userID)
        {
            JNetData_AvatarDetail netAvatarDetail = new JNetData_AvatarDetail();

            netAvatarDetail.Avatar = new JNetData_Avatar
            {
                AvatarID = JUniqueID.NewID(),
                UserID = userID,
                ControllerType = eAvatarControllerType.Player,
                AvatarKey = 22000110,
                SkillMaxPoint = 100,
                SkillPoint = 10,
                TeamID = 1
            };

            JNetData_ItemInventory itemInven = netAvatarDetail.ItemInventory = new JNetData_ItemInventory();
            // All four items go into storage 0 in the order 1000, 1001, 100061, 100051, and
            // selectItem later picks storage index 2 from them.
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1000 });
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001 });
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100061 });
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100051 });

            JNetData_SkillInventory skillInven = netAvatarDetail.SkillInventory = new JNetData_SkillInventory();
            // Adds skills 30001001, 30001011 and 30001021, then 30003001, 30003011 and 30003021.
            // These are the same keys DfRoot uses as fixed skill slots.
            for (int i = 0; i < 3; i++)
            {
                skillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });
            }
            for (int i = 0; i < 3; i++)
            {
                skillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30003001 + i * 10, SkillLevelSet = 1 });
            }

            // The twenty slots start as nulls. registerQuickSlots replaces every one of them with
            // an object, but only for the weapon types it handles.
            netAvatarDetail.QuickSlots = new JNetData_QuickSlot[20];
            selectItem(itemInven, 2, skillInven, netAvatarDetail.QuickSlots);

            return netAvatarDetail;
        }

        /// <summary>
        /// Identical to MakeTestAvatar1 except that the avatar key is 21000002.
        /// </summary>
        public static JNetData_AvatarDetail MakeTestAvatar2(long userID)
        {
            JNetData_AvatarDetail netAvatarDetail = new JNetData_AvatarDetail();

            netAvatarDetail.Avatar = new JNetData_Avatar
            {
                AvatarID = JUniqueID.NewID(),
                UserID = userID,
                ControllerType = eAvatarControllerType.Player,
                AvatarKey = 21000002,
                SkillMaxPoint = 100,
                SkillPoint = 10,
                TeamID = 1
            };

            JNetData_ItemInventory itemInven = netAvatarDetail.ItemInventory = new JNetData_ItemInventory();
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1000 });
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001 });
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100061 });
            itemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100051 });

            JNetData_SkillInventory skillInven = netAvatarDetail.SkillInventory = new JNetData_SkillInventory();
            for (int i = 0; i < 3; i++)
            {
                skillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });
            }
            for (int i = 0; i < 3; i++)
            {
                skillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30003001 + i * 10, SkillLevelSet = 1 });
            }

            netAvatarDetail.QuickSlots = new JNetData_QuickSlot[20];
            selectItem(itemInven, 2, skillInven, netAvatarDetail.QuickSlots);

            return netAvatarDetail;
        }

        static void selectItem(JNetData_ItemInventory itemInven, int invenIndex, JNetData_SkillInventory skillInven, JNetData_QuickSlot[] quickSlots)
        {
            var item = itemInven.GetStorageItem(0, invenIndex);
            // An item whose middle category is 19 is equipped in the left hand; any other item
            // goes in the right hand.
            if (item.DataInfo_Item.MiddleCategory == 19)
                itemInven.SetEquipItem(eEquipItemSlot.LeftHand, item);
            else
                itemInven.SetEquipItem(eEquipItemSlot.RightHand, item);

            // TwoHand_Sword registers quick slots from skill base 30001001, and the other listed
            // weapon types register from 30003001. Claw, Knuckle, Cannon and any unlisted type
            // register nothing, so the quick slot array stays all null.
            switch (item.WeaponType)
            {
                case eWeaponType.TwoHand_Sword: registerQuickSlots(quickSlots, skillInven, 30001001); break;
                case eWeaponType.TwoHand_Bow: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Staff: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.SwordShield: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Blunt: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.Dual_Sword: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Spear: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Gauntlet: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.SICKLE: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.DAGGER: registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Claw:
                case eWeaponType.TwoHand_Knuckle:
                case eWeaponType.TwoHand_Cannon:
                    break;
            }
        }

        /// <summary>
        /// Every slot gets a new object, but only a slot whose key is found receives an index and a
        /// skill. With twenty slots and base 30003001, slots 0 to 2 match the three test skills.
        /// Slots 3 to 19 look up 30003031 through 30003191, find no skill, and stay empty objects.
        /// </summary>
        static void registerQuickSlots(JNetData_QuickSlot[] quickSlots, JNetData_SkillInventory skillInven, int skillKey)
        {
            for (int i = 0; i < quickSlots.Length; i++)
            {
                var netQuickSlot = quickSlots[i] = new JNetData_QuickSlot();

                // Slot i looks up the key skillKey + i*10; for example, base 30003001 gives 30003001,
                // then 30003011 in slot 1.
                var elements = skillInven.FindSkillByKey(skillKey + i * 10);
                if (elements != null)
                {
                    netQuickSlot.QuickSlotIndex = i;
                    netQuickSlot.SlotElement = elements;
                }
            }
        }

        /// <summary>
        /// Builds an AI-controlled avatar on team 1 from the given key. It sets Guid rather than
        /// AvatarID and creates no inventories or quick slots.
        /// </summary>
        public static JNetData_AvatarDetail MakeGuardAvatar(long userID, int avatarKey)
        {
            JNetData_AvatarDetail netAvatarDetail = new JNetData_AvatarDetail();

            netAvatarDetail.Avatar = new JNetData_Avatar
            {
                Guid = JUniqueID.NewID(),
                UserID = userID,
                ControllerType = eAvatarControllerType.AI,
                AvatarKey = avatarKey,
                SkillMaxPoint = 100,
                SkillPoint = 10,
                TeamID = 1
            };

            return netAvatarDetail;
        }

        /// <summary>
        /// Four method names get fixed replies. SchoolClass/GetOrNew returns a school with
        /// SchoolClassID 1 and Quiz/RandomQuiz returns a single quiz, both with an empty first
        /// result value. Quiz/CheckAnswer and Quiz/DinoHatchingAsync return "correct" with no data.
        /// Any other name goes to the base handler.
        /// </summary>
        public override string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            switch (method_name)
            {
                case "SchoolClass/GetOrNew":
                    {
                        var schoolInfo = new JNetData_School() { SchoolClassID = 1 };
                        return JVirtualContentServer.Result("", schoolInfo);
                    }
                case "Quiz/RandomQuiz":
                    {
                        // The one quiz offers four views, has Answer 1 and Grade 1, and is of type
                        // Normal.
                        var netData = new List<JNetData_Quiz> {
                            new JNetData_Quiz{ Question="수학 문제", Views = new[]{ "보기1", "보기2", "보기3", "보기4" }, Answer = 1, Grade=1, QuizType=eQuizType.Normal },
                        };
                        return JVirtualContentServer.Result("", netData);
                    }
                case "Quiz/CheckAnswer":
                    {
                        // 정답처리
                        return JVirtualContentServer.Result("correct", null);
                    }
                case "Quiz/DinoHatchingAsync":
                    {
                        return JVirtualContentServer.Result("correct", null);
                    }
            }

            return base.OnMessage(httpMethod, method_name, json, parameters);
        }
    }
}
