/*
 * Sets up the JOne game client and builds local test data for single mode. Awake sets static
 * project values, loads the data tables and picks the web message handler, and only then runs the
 * base start-up. InitNetDatas_SingleMode fills the client's net data center with locally built
 * objects: a game room, field, field server, user, avatar, thirteen items, one equipped weapon and
 * a skill inventory. For one test avatar key it also fills the quick slots with the skills that
 * match the equipped weapon's type. The order of items in storage and the avatar key chosen in the
 * debug settings decide which weapon is equipped and which skills exist.
 */
using Zensator.Network;
using System;
using UnityEngine;
namespace Zensator.Game.JOne
{
    /// <summary>
    /// Client root for the JOne project; its overrides are Awake and the single-mode data setup.
    /// </summary>
    public class JoRoot : JGameClientRoot
    {
        /// <summary>
        /// Serializable settings holder with no fields; JOneSetting keeps one public instance of it
        /// on the root.
        /// </summary>
        [Serializable]
        public class NJOneSetting
        {

        }
        public NJOneSetting JOneSetting = new NJOneSetting();
        /// <summary>
        /// Every value set in this method is in place before base.Awake runs on the last line.
        /// </summary>
        public override void Awake()
        {
            // The project name and the window GUI path are static values, and they are assigned
            // before anything else in Awake.
            JGameBase.ProjectName = eProjectName.JOne;
            JWindow_base.GuiPath = JGameBase.GuiPath;
            // The virtual content server's test data reads the tables and this root's settings, so both are
            // in place first.
            Instance = this;
            loadDataInfoAll();
            // The handler is static and is assigned on every Awake. When the virtual content
            // server is off it is set to null, so a handler left from an earlier Awake does not
            // stay active.
            JBestWebRequest.CustomWebMessageHandler = ContentServerSetting.UsingVirtualContentServer ? new JoVirtualContentServer() : null;
            base.Awake();
        }
        /// <summary>
        /// Builds each object with new IDs from JUniqueID.NewID and stores it on the client
        /// instance or its data center. Later steps read earlier ones: the avatar's name reads
        /// NetUser, and the equip and skill steps read the inventory.
        /// </summary>
        public override void InitNetDatas_SingleMode()
        {
            var gameInstance = JGameInstance.ClientInstance;
            var dataCenter = gameInstance.NetDataCenter;
            // The debug avatar type decides which skill branch runs below. A key other than the
            // two that are checked leaves the new skill inventory empty and the quick slots
            // unchanged.
            var testAvatarKey = JGameInstance.ToAvatarKey(GameDebugSetting.TestAvatarType);
            // The start field name becomes the field's Unity scene name.
            var fieldName = GameSetting.StartFieldName;
            //////////////////////////////////////////////////////////////////////////////
            gameInstance.MyNetGameRoom = new JNetData_GameRoom
            {
                Guid = JUniqueID.NewID(),
                RoomName = "TestRoom",
                ServerInfo = new JNetData_ServerInfo { ServerIp = "127.0.0.1", ServerPort = 3682 }
            };
            // Chained assignment gives MyNetScene and NetField the same field value.
            gameInstance.MyNetScene = dataCenter.NetField = new JNetData_Field
            {
                FieldID = JUniqueID.NewID(),
                SceneType = eSceneType.InstanceField,
                Name = "TestField",
                UnitySceneName = fieldName,
            };
            // The field server uses the same address and port as the room's server info.
            dataCenter.NetFieldServer = new JNetData_ServerInfo
            {
                ServerID = JUniqueID.NewID(),
                FieldName = "FieldServer1",
                ServerIp = "127.0.0.1",
                ServerPort = 3682
            };

            // The same chained assignment is used for the user on the client instance and on the
            // data center.
            gameInstance.NetUser = dataCenter.NetUser = new JNetData_User
            {
                UserID = JUniqueID.NewID(),
                Name = "ZENSATOR",
                Nickname = "ZENSATOR_NICK",
            };
            //////////////////////////////////////////////////////////////////////
            dataCenter.NetMyAvatar = new JNetData_Avatar
            {
                Guid = JUniqueID.NewID(),
                ControllerType = eAvatarControllerType.Player,
                AvatarKey = testAvatarKey,
                SkillMaxPoint = 100,
                SkillPoint = 10,
            };
            // Must come after NetUser is assigned above, because it copies the user's nickname.
            dataCenter.NetMyAvatar.Name = gameInstance.NetUser.Nickname;
            //아이템
            var mineItemInventory = dataCenter.NetItemInventory = new JNetData_ItemInventory();
            // All items go into storage 0 in this order. The weapon below is read back by position
            // 4 of storage 0 (the staff), so inserting, removing or reordering these lines changes which item
            // gets equipped.
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 1000 }); //고블린족 장신구
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 1001 }); //로얄클라스 장신구
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100005 }); //제왕의 반지
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100011 }); //파이어볼
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100001 }); //아이리스 핸드 스태프
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100016 }); //집게발토씨
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100000 }); //애니 재킷
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100002 }); //화이트 워맨 재킷            
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100006 }); //메부 검
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100007 }); //빠른 손칼
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100013 }); //빙결손잡이
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100015 }); //낭만 코스프레 세트
            // Thirteen items are added to storage 0, and only the one read back below is equipped.
            mineItemInventory.AddStorageItem(0, new JNetData_Item { Guid = JUniqueID.NewID(), ItemKey = 100019 }); // 대검

            //옵션
            var weaponItem = mineItemInventory.GetStorageItem(0, 4);
            // A weapon whose middle category is one-handed goes into the left-hand slot, and any
            // other category goes into the right hand. weaponItem is used again below for its
            // weapon type.
            if (weaponItem.DataInfo_Item.MiddleCategory == (int)eItemCategory_Middle.EquipWeapon_1H)
            {
                mineItemInventory.SetEquipItem(eEquipItemSlot.LeftHand, weaponItem);
            }
            else
            {
                mineItemInventory.SetEquipItem(eEquipItemSlot.RightHand, weaponItem);
            }
            
            {
                //스킬 _ 해당 무기의 스킬을 스킬 슬롯에 박아준다.
                var skillInventory = dataCenter.NetSkillInventory = new JNetData_SkillInventory();
                // Rebuilds every quick slot. Each slot is replaced by a new JNetData_QuickSlot and
                // then filled with the skill whose key is skillKey plus 10 times the slot index.
                // For example, skillKey 30003001 gives slot 0 key 30003001 and slot 2 key
                // 30003021. When no skill is found, the slot keeps its fresh default values. It
                // has to run after the skills are added, since it looks them up in skillInventory.
                void registerQuickSlots(int skillKey)
                {
                    var pQuickSlots = dataCenter.NetQuickSlots;
                    for (int index = 0; index < pQuickSlots.Length; index++)
                    {
                        var quickSlot = pQuickSlots[index] = new JNetData_QuickSlot();
                        var skill = skillInventory.FindSkillByKey(skillKey + index * 10);
                        if (skill != null)
                        {
                            quickSlot.QuickSlotIndex = index;
                            quickSlot.SlotElement = skill;
                        }
                    }
                }

                //알렉시엘
                if (testAvatarKey == 21000008)
                {
                    //메이스
                    for (int y = 3; y < 10; y++)
                    {
                        // This series starts at y = 3, so it adds seven keys, 30001031 to
                        // 30001091. The other series add ten keys each, from base to base plus 90
                        // in steps of 10.
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30001001 + y * 10, SkillLevelSet = 1 });
                    }
                    //활
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30002001 + y * 10, SkillLevelSet = 1 });
                    }
                    //스태프
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30003001 + y * 10, SkillLevelSet = 1 });
                    }
                    //쉴드
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30004001 + y * 10, SkillLevelSet = 1 });
                    }
                    //둔기
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30005001 + y * 10, SkillLevelSet = 1 });
                    }
                    //더블소드
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30006001 + y * 10, SkillLevelSet = 1 });
                    }
                    //장창
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30007001 + y * 10, SkillLevelSet = 1 });
                    }
                    //너클
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30008001 + y * 10, SkillLevelSet = 1 });
                    }
                    //낫
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30009001 + y * 10, SkillLevelSet = 1 });
                    }
                    //단검
                    for (int y = 0; y < 10; y++)
                    {
                        // The branch ends here without calling registerQuickSlots, so quick slots
                        // are not rebuilt for this avatar.
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30010001 + y * 10, SkillLevelSet = 1 });
                    }
                }
                //제로&알렉시엘
                else if (testAvatarKey == 21000001)
                {
                    //박치기
                    for (int y = 0; y < 1; y++)
                    {
                        // Adds a single skill, 30000001. With y < 1 the loop runs once, and its
                        // step would be 1, not 10.
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30000001 + y, SkillLevelSet = 1 });
                    }
                    //메이스
                    for (int y = 0; y < 10; y++)
                    {
                        // This mace series starts at y = 0, so all ten keys from 30001001 to
                        // 30001091 exist for this avatar.
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30001001 + y * 10, SkillLevelSet = 1 });
                    }
                    //활
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30002001 + y * 10, SkillLevelSet = 1 });
                    }
                    //스태프
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30003001 + y * 10, SkillLevelSet = 1 });
                    }
                    //쉴드
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30004001 + y * 10, SkillLevelSet = 1 });
                    }
                    //둔기
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30005001 + y * 10, SkillLevelSet = 1 });
                    }
                    //더블소드
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30006001 + y * 10, SkillLevelSet = 1 });
                    }
                    //장창
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30007001 + y * 10, SkillLevelSet = 1 });
                    }
                    //너클
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30008001 + y * 10, SkillLevelSet = 1 });
                    }
                    //낫
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30009001 + y * 10, SkillLevelSet = 1 });
                    }
                    //단검
                    for (int y = 0; y < 10; y++)
                    {
                        skillInventory.AddSkill(new JNetData_Skill { Guid = JUniqueID.NewID(), SkillKey = 30010001 + y * 10, SkillLevelSet = 1 });
                    }

                    // Chooses the quick-slot series from the equipped weapon's type. Each base key
                    // passed is the first key of one series added above, so slots 0 to 9 can each
                    // find a skill.
                    switch (weaponItem.WeaponType)
                    {
                        // Claw, knuckle and cannon register nothing and leave the quick slots as
                        // they were, and the default case does the same for any other type.
                        case eWeaponType.TwoHand_Claw:
                        case eWeaponType.TwoHand_Knuckle:
                        case eWeaponType.TwoHand_Cannon:
                            break;
                        // TwoHand_Sword passes 30001001, so slot 0 gets 30001001 and slot 1 gets
                        // 30001011.
                        case eWeaponType.TwoHand_Sword: registerQuickSlots(30001001); break;
                        case eWeaponType.TwoHand_Bow: registerQuickSlots(30002001); break;
                        case eWeaponType.TwoHand_Staff: registerQuickSlots(30003001); break;
                        case eWeaponType.SwordShield: registerQuickSlots(30004001); break;
                        case eWeaponType.TwoHand_Blunt: registerQuickSlots(30005001); break;
                        case eWeaponType.Dual_Sword: registerQuickSlots(30006001); break;
                        case eWeaponType.TwoHand_Spear: registerQuickSlots(30007001); break;
                        case eWeaponType.TwoHand_Gauntlet: registerQuickSlots(30008001); break;
                        case eWeaponType.SICKLE: registerQuickSlots(30009001); break;
                        case eWeaponType.DAGGER: registerQuickSlots(30010001); break;
                        default:
                            break;
                    }
                }
            }
        }
       
    }

}
