using System;
using System.Collections.Generic;
using Zensator;
using Zensator.Game;
using Zensator.Network;
using LitJson;
using UnityEngine;

namespace Zensator.Game.MetaCampus
{
    public class McVirtualContentServer : JVirtualContentServer
    {
        public McVirtualContentServer() : base()
        {
            // Because InitializeTestNetDatas is virtual and called from the constructor, an
            // override in a further subclass runs before that subclass's own constructor body.
            InitializeTestNetDatas();
        }

        public override void InitializeTestNetDatas()
        {
            NetUser                = MakeNetUser("test1");
            NetAvatars.Add(MakeTestAvatar2(NetUser.UserID));
            // ActiveAvatarID reads NetAvatars[0], which is the avatar just added only if the list
            // started empty.
            NetUser.ActiveAvatarID = NetAvatars[0].Avatar.AvatarID;

            var avatar = NetAvatars[0].Avatar;

            // 친구
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, avatar.AvatarKey, eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend1", 21000001));
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, avatar.AvatarKey, eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend2", 21000002));
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, avatar.AvatarKey, eUserFriendState.Friend, JUniqueID.NewID(), "TestFriend3", 21000001));
            NetFriends.Add(MakeNetFriend(NetUser.UserID, NetUser.Nickname, avatar.AvatarKey, eUserFriendState.Request, JUniqueID.NewID(), "TestFriend4", 21000002));
            // In these two entries, the test user's ID, nickname and avatar key move from the
            // first three arguments to the last three. This reverses the two sides compared with
            // the four entries above.
            NetFriends.Add(MakeNetFriend(JUniqueID.NewID(),  "TestFriend5", 21000001, eUserFriendState.Request, NetUser.UserID, NetUser.Nickname, avatar.AvatarKey));
            NetFriends.Add(MakeNetFriend(JUniqueID.NewID(),  "TestFriend6", 21000002, eUserFriendState.Request, NetUser.UserID, NetUser.Nickname, avatar.AvatarKey));

            // Find-friend entries pass 0, an empty name and state None for the first side, so they
            // carry no link to the test user.
            NetFindFriends.Add(MakeNetFriend(0, "", 0, eUserFriendState.None, JUniqueID.NewID(), "TestFriend11", 21000001));
            NetFindFriends.Add(MakeNetFriend(0, "", 0, eUserFriendState.None, JUniqueID.NewID(), "TestFriend12", 21000002));

            // 메일
            NetMails.Add(MakeNetMail(JUniqueID.NewID(), "TestUser1", 21000001, NetUser.UserID, NetUser.Name, avatar.AvatarKey, "안녕~", 0));
            NetMails.Add(MakeNetMail(JUniqueID.NewID(), "TestUser2", 21000002, NetUser.UserID, NetUser.Name, avatar.AvatarKey, "헬로우~", 0));
            NetMails.Add(MakeNetMail(JUniqueID.NewID(), "TestUser3", 21000001, NetUser.UserID, NetUser.Name, avatar.AvatarKey, "아이템~", 1));

            // As with the friends, this mail puts the test user in the first three arguments and
            // another user in the next three, reversing the sides of the three mails above.
            NetMails.Add(MakeNetMail(NetUser.UserID, NetUser.Name, avatar.AvatarKey, JUniqueID.NewID(), "TestUser4", 21000002, "안녕~", 0));

            // 퀘스트
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 1, eQuestType.Mission, "퀘스트1", "설명 설명~~1"));
            // Quest IDs run 1 to 4, with two Mission and two Normal entries.
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 2, eQuestType.Mission, "퀘스트2", "설명 설명~~2"));
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 3, eQuestType.Normal, "업적1", "설명 설명~~3"));
            NetQuests.Add(MakeNetQuest(NetUser.UserID, 4, eQuestType.Normal, "업적2", "설명 설명~~4"));

            // 길드
            NetGuild = MakeNetGuild(NetUser.UserID);

            NetServerInfo = MakeNetFieldServer(1);
            // NetField is built from NetServerInfo.ServerID, so the server info must be made
            // first.
            NetField      = MakeNetField(NetServerInfo.ServerID);

            NetGameRoom = MakeNetGameRoom();

            InitStoreNetItems();
        }

        /// <summary>
        /// Differs from MakeTestAvatar2 only in AvatarKey (22000110 against 22000120) and in the
        /// third storage item (100061 against 100031). Index 2 is read by selectItem, so the two
        /// avatars can end up with different equipped weapons and quick slots.
        /// </summary>
        public static JNetData_AvatarDetail MakeTestAvatar1(long userID)
        {
            JNetData_AvatarDetail netAvatarDetail = new JNetData_AvatarDetail();
            netAvatarDetail.Avatar = new JNetData_Avatar
            {
                AvatarID          = JUniqueID.NewID(),
                UserID            = userID,
                ControllerType    = eAvatarControllerType.Player,
                AvatarKey         = 22000110,
                SkillMaxPoint     = 100,
                SkillPoint        = 10,
                TeamID            = 1,
            };

            // Item
            JNetData_ItemInventory netItemInven = netAvatarDetail.ItemInventory = new JNetData_ItemInventory();

            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1000 });
            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001 });
            // selectItem later fetches index 2 of storage 0, so the order of these additions
            // decides which item gets equipped.
            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100061 });
            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100051 });

            // Skill
            JNetData_SkillInventory netSkillInven = netAvatarDetail.SkillInventory = new JNetData_SkillInventory();

            for (var i = 0; i < 3; i++)
            {
                // The two loops add keys base, base+10 and base+20 for each series, giving six
                // level-1 skills from 30001001 to 30001021 and from 30003001 to 30003021. This
                // matches the 10-step spacing that registerQuickSlots searches.
                netSkillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });
            }

            for (var i = 0; i < 3; i++)
            {
                netSkillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30003001 + i * 10, SkillLevelSet = 1 });
            }

            // 퀵슬롯
            netAvatarDetail.QuickSlots = new JNetData_QuickSlot[20];
            // The 20 entries start as null. registerQuickSlots replaces them only when the
            // equipped weapon type has a case that calls it, so otherwise all stay null.
            selectItem(netItemInven, 2, netSkillInven, netAvatarDetail.QuickSlots);

            return netAvatarDetail;
        }

        public static JNetData_AvatarDetail MakeTestAvatar2(long userID)
        {
            JNetData_AvatarDetail netAvatarDetail = new JNetData_AvatarDetail();
            netAvatarDetail.Avatar = new JNetData_Avatar
            {
                AvatarID          = JUniqueID.NewID(),
                UserID            = userID,
                ControllerType    = eAvatarControllerType.Player,
                AvatarKey         = 22000120,
                SkillMaxPoint     = 100,
                SkillPoint        = 10,
                TeamID            = 1,
            };

            // Item
            JNetData_ItemInventory netItemInven = netAvatarDetail.ItemInventory = new JNetData_ItemInventory();

            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1000 });
            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001 });
            // This third item is the one at the index selectItem uses, and it is the only item
            // that differs from MakeTestAvatar1.
            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100031 });
            netItemInven.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100051 });

            // Skill
            JNetData_SkillInventory netSkillInven = netAvatarDetail.SkillInventory = new JNetData_SkillInventory();

            for (var i = 0; i < 3; i++)
            {
                netSkillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30001001 + i * 10, SkillLevelSet = 1 });
            }

            for (var i = 0; i < 3; i++)
            {
                netSkillInven.AddSkill(new JNetData_Skill { SkillID = JUniqueID.NewID(), SkillKey = 30003001 + i * 10, SkillLevelSet = 1 });
            }

            // 퀵슬롯
            netAvatarDetail.QuickSlots = new JNetData_QuickSlot[20];
            selectItem(netItemInven, 2, netSkillInven, netAvatarDetail.QuickSlots);

            return netAvatarDetail;
        }

        static void selectItem(JNetData_ItemInventory itemInven, int invenIndex, JNetData_SkillInventory skillInven, JNetData_QuickSlot[] quickSlots)
        {
            // The fetched item is used without a null check, so invenIndex must name a filled slot
            // whose item has DataInfo_Item.
            JNetData_Item netItem = itemInven.GetStorageItem(0, invenIndex);

            // 무기 장착
            if (netItem.DataInfo_Item.MiddleCategory == 19) // Shield
            {
                itemInven.SetEquipItem(eEquipItemSlot.LeftHand, netItem, null);
            }
            else
            {
                itemInven.SetEquipItem(eEquipItemSlot.RightHand, netItem, null);
            }

            // TwoHand_Sword uses the 30001001 series, and nine other weapon types use 30003001.
            // Claw, Knuckle, Cannon and any other type register nothing, which leaves the quick
            // slot array unfilled.
            switch (netItem.WeaponType)
            {
                case eWeaponType.TwoHand_Sword:     registerQuickSlots(quickSlots, skillInven, 30001001); break;
                case eWeaponType.TwoHand_Bow:       registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Staff:     registerQuickSlots(quickSlots, skillInven, 30003001); break;

                case eWeaponType.SwordShield:       registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Blunt:     registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.Dual_Sword:        registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Spear:     registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Gauntlet:  registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.SICKLE:            registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.DAGGER:            registerQuickSlots(quickSlots, skillInven, 30003001); break;
                case eWeaponType.TwoHand_Claw:      break;
                case eWeaponType.TwoHand_Knuckle:   break;
                case eWeaponType.TwoHand_Cannon:    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every slot gets a new object whether or not a skill matches. With three skills per
        /// series, only slots 0 to 2 find one, so slots 3 to 19 stay empty objects.
        /// </summary>
        static void registerQuickSlots(JNetData_QuickSlot[] quickSlots, JNetData_SkillInventory skillInven, int skillKey)
        {
            // 퀵슬롯
            for (var i = 0; i < quickSlots.Length; i++)
            {
                var quickSlot = quickSlots[i] = new JNetData_QuickSlot();

                // Slot i looks up skillKey + i*10; with 30003001 slot 2 looks up 30003021. A slot
                // without a matching skill keeps its defaults and no index.
                var netSkill = skillInven.FindSkillByKey(skillKey + (i * 10));
                if (netSkill != null)
                {
                    quickSlot.QuickSlotIndex = i;
                    quickSlot.SlotElement = netSkill;
                }
            }
        }

        /// <summary>
        /// Sets Guid rather than AvatarID, uses the AI controller, and leaves the inventories and
        /// quick slots unset, so only the Avatar part is filled.
        /// </summary>
        public static JNetData_AvatarDetail MakeGuardAvatar(long userID, int avatarKey)
        {
            var avatarStatus = new JNetData_AvatarDetail
            {
                Avatar = new JNetData_Avatar
                {
                    Guid              = JUniqueID.NewID(),
                    UserID            = userID,
                    ControllerType    = eAvatarControllerType.AI,
                    AvatarKey         = avatarKey,
                    SkillMaxPoint     = 100,
                    SkillPoint        = 10,
                    TeamID            = 1,
                }
            };

            return avatarStatus;
        }

        /// <summary>
        /// method_name is matched exactly. The known names return a canned Result without reading
        /// json or parameters, and any other name goes to base.OnMessage.
        /// </summary>
        public override string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
        {
            switch (method_name)
            {
                case "SchoolClass/GetOrNew":
                    {
                        var netData = new JNetData_School
                        {
                            SchoolClassID = 1,
                        };
                        return Result("", netData);
                    }

                // [GET] 문제 정보
                case "Quiz/RandomQuiz":
                    {
                        var netData = new JNetData_Quiz
                        {
                            Question = "수학 문제",
                            Views    = new string[] { "보기1", "보기2", "보기3", "보기4" },
                            Answer   = 1,
                            Grade    = 1,
                            QuizType = eQuizType.Normal
                        };
                        var quiz = new List<JNetData_Quiz>();
                        quiz.Add(netData);

                        // The quiz is wrapped in a one-element list, so the caller receives a
                        // collection even though only one question is returned.
                        return Result("", quiz);
                    }

                // [POST] 정답 체크
                case "Quiz/CheckAnswer":
                    {
                        // The answer is reported as "correct" whatever was submitted, and
                        // DinoHatchingAsync below returns the same value.
                        return Result("correct");
                    }

                 case "Quiz/DinoHatchingAsync":
                    {
                        return Result("correct");
                    }

                default:
                    break;
            }
            return base.OnMessage(httpMethod, method_name, json, parameters);
        }
    }
}
