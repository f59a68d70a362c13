/*
 * Item instance data: per-copy state such as ID, counts, durability, status bits, stone sockets
 * and options, plus the static data row found by ItemKey. Most display and weapon properties read
 * that row, so they rely on ItemKey naming a known row. Create builds a fresh instance from a key;
 * the JDBData converters then overwrite its fields and call ResetCoolTime, SetBaseItemOption and
 * SetItemStoneSocket.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Item : JNetData_InvenSlotElement
    {
        public long ItemID;
        /// <summary>
        /// Guid has no storage of its own here; reading or writing it goes to ItemID.
        /// </summary>
        public override long Guid { get { return ItemID; } set { ItemID = value; } }
        public int ItemKey;         // 아이템 기본정보Key  
        public int ItemLevel;
        /// <summary>
        /// Bit field tested by IsEnchantble, IsSealed and IsSeized against eITEM_STATUS_FLAG masks.
        /// </summary>
        public int StatusFlag;
        public int UsePeriod;
        /// <summary>
        /// 아이템 사용 종료시간
        /// </summary>
        public long AvailableTime;
        public int CustomColor;

        public int EnchantLevel;

        /// <summary>
        /// 현재 소지하고 있는 아이템의 갯수
        /// </summary>
        public float ItemCount = -1.0f;

        public int GuardValue;      // 방어력
        public int CurDurability;   // 내구도 
        public int CurStackCount;   // 스택 수 
        public int CurSealCount;    // 충전수
        
        public bool IsInstallable = true;

        [NonSerialized] protected JDataInfo_Item _dataInfo;
        public JDataInfo_Item DataInfo => DataInfo_Item;
        /// <summary>
        /// Looked up once from ItemKey and cached; the cache is NonSerialized, so a deserialized
        /// copy looks it up again. Assigning a row also sets ItemKey, while assigning null keeps
        /// ItemKey and lets the next read look it up again.
        /// </summary>
        public JDataInfo_Item DataInfo_Item
        {
            get
            {
                if (_dataInfo == null)
                {
                    _dataInfo = JGameDataInfoManager.FindItem(ItemKey);
                }

                return _dataInfo;
            }
            set
            {
                _dataInfo = value;
                if (_dataInfo != null)
                {
                    ItemKey = _dataInfo.Key;
                }
            }
        }


        public override eInvenSlotType SlotType => eInvenSlotType.Item;
        public override long SlotID => ItemID;
        /// <summary>
        /// These forward to DataInfo without a null check and throw NullReferenceException when no
        /// row matches ItemKey; WeaponType and MaxGuardValue instead fall back to Fighter and 0.
        /// </summary>
        public override string Name => DataInfo.Name;
        public override string IconName => DataInfo.IconName;

        public override bool IsSetSlot()
        {
            return false;
        }

        public eWeaponType WeaponType => DataInfo?.WeaponType ?? eWeaponType.Fighter;
        public virtual eEquipItemSlot EquipItemSlot => DataInfo.EquipItemSlot;
        public override bool IsTwoHandWeapon => DataInfo.IsTwoHandWeapon;
        public bool IsLeftHand => DataInfo.IsLeftHandWeapon;
        public virtual bool IsCoupleHand() => DataInfo.IsCoupleHand;
        public bool IsRangeWeapon => DataInfo.IsRangeWeapon;
        public virtual int[] UseClassKey => DataInfo.UseClassKey;
        public bool IsConsumableItem => DataInfo.IsConsumableItem;
        public bool IsInstantUseItem => DataInfo.IsInstantUseItem;
        public bool IsInstallItem => DataInfo.IsInstallItem;

        public int MaxGuardValue
        {
            get
            {
                if (DataInfo == null)
                    return 0;

                return DataInfo.GuardValue;
            }
        }

        //-------------------------------------------
        public List<JNetData_ItemOption> ItemOptions = new List<JNetData_ItemOption>();


        /// <summary>
        /// An ItemKey of 0 marks an empty item; the database records test SerialNo instead.
        /// </summary>
        public bool IsSet()
        {
            return ItemKey != 0;
        }

        public bool IsEnchantble()
        {
            return (StatusFlag & (int)eITEM_STATUS_FLAG.ENCHANT_ABLE) != 0;
        }

        public bool IsSealed()
        {
            return (StatusFlag & (int)eITEM_STATUS_FLAG.SEALED) != 0;
        }

        public bool IsSeized()
        {
            return (StatusFlag & (int)eITEM_STATUS_FLAG.SIZED) != 0;
        }

        public bool CheckSubShootType(eShootMaterialType eMaterialType)
        {
            return DataInfo.CheckSubShootType(eMaterialType);
        }

        public bool CheckSubMagicType(eMagicMaterialType eMaterialType)
        {
            return DataInfo.CheckSubMagicType(eMaterialType);
        }

        /// <summary>
        /// Returns null when itemKey is 0 or less, or when no row exists, in which case an error is
        /// logged. An itemID of 0 is replaced with JUniqueID.NewID(). The instance starts with a
        /// stack of 1, SlotIndex -1, guard and durability copied from the row, and a cooldown of
        /// zero until ResetCoolTime runs.
        /// </summary>
        public static JNetData_Item Create(int itemKey, int Color, long itemID = 0L)
        {
            if (itemKey <= 0)
            {
                return null;
            }

            var itemInfo = JGameDataInfoManager.FindItem(itemKey);
            if (null == itemInfo)
            {
                JLogger.WriteError("[{0}]키의 StorageItem 정보를 찾을수 없습니다.", itemKey);
                return null;
            }

            if (0 == itemID)
            {
                itemID = JUniqueID.NewID();
            }

            return new JNetData_Item
            {
                ItemKey = itemKey,
                CurStackCount = 1,
                SlotIndex = -1,
                GuardValue = itemInfo.GuardValue,
                CurDurability = itemInfo.Durability,
                ItemID = itemID,
                CustomColor = Color,
            };
        }

        /// <summary>
        /// Loads MaxCoolTime from the row and fills the timer, so IsFullCoolTime is true
        /// afterwards; with no row both values stay as they were.
        /// </summary>
        public override void ResetCoolTime()
        {
            var itemInfo = DataInfo_Item;
            if (itemInfo != null)
            {
                MaxCoolTime = itemInfo.CoolTime;
                CurrentCoolTime = MaxCoolTime;
            }
        }

        /// <summary>
        /// Replaces the list contents rather than appending; the new entries are the same option
        /// objects, not copies.
        /// </summary>
        public void AddItemOption(List<JNetData_ItemOption> lstOption)
        {
            ItemOptions.Clear();
            ItemOptions.AddRange(lstOption);
        }

        private void AddItemOption(int dwOptionKey, int dwValue1, int dwValue2, int dwValue3)
        {

        }

        /// <summary>
        /// Options survive only when bReSetOpt is false and the row's SaveOption is true; without a
        /// row nothing happens.
        /// </summary>
        public void SetBaseItemOption(bool bReSetOpt = true)
        {
            if (DataInfo == null)
                return;

            if (bReSetOpt || !DataInfo.SaveOption)
                ItemOptions.Clear();
        }

        public int[] StoneSockets = new int[5];

        /// <summary>
        /// nSocketID must be 0 to 4, the array's bounds, or an IndexOutOfRangeException follows;
        /// GetUseSocketCnt treats 0 as an empty socket.
        /// </summary>
        public void SetItemStoneSocket(int nSocketID, int SocketData)
        {
            StoneSockets[nSocketID] = SocketData;
        }

        private void SetItemStoneSocket(int pSocket)
        {

        }

        /// <summary>
        /// Starts at SocketNum and subtracts one per zero among the first SocketNum entries:
        /// SocketNum 3 with sockets 5, 0, 7 gives 3 - 1 = 2. No row gives 0.
        /// </summary>
        public int GetUseSocketCnt()
        {
            int SocketNum = DataInfo != null ? DataInfo.SocketNum : 0;
            int maxSocketNum = SocketNum;

            for (int i = 0; i < SocketNum; i++)
            {
                maxSocketNum = StoneSockets[i] == 0 ? maxSocketNum - 1 : maxSocketNum;
            }

            return maxSocketNum;
        }
    }
}
