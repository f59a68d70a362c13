/*
 * Keeps an avatar's equipped items in a slot-indexed array and fronts its networked storage
 * inventory. Equip and unequip calls first optionally update NetData, collecting each changed item
 * through a callback. They then change the local slots through equipItemImpl and unequipItemImpl,
 * broadcast a notice, and on a network client push the changed item slots. Storage queries and
 * edits are one-line forwards to NetItemInventory. Static helpers add or strip thousands
 * separators in money strings and pick a markup tag by amount, and the use-item paths consume
 * stock or route special items to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarItemInventory : JAvatarComponent
    {
        /// <summary>
        /// One entry per eEquipItemSlot value below Max, indexed by casting the slot, where null
        /// means an empty slot. GetEquipItem reports a two-hand RightHand item for LeftHand as
        /// well.
        /// </summary>
        protected JItem[] _equipItems = new JItem[(int)eEquipItemSlot.Max];
        /// <summary>
        /// Items whose cool time is advanced by Update, keyed by ItemKey through AddUseItemList, so
        /// adding a second item with the same key replaces the first.
        /// </summary>
        public Dictionary<long, JNetData_Item> m_UseItemList = new Dictionary<long, JNetData_Item>();

        public JItem[] EquipItems => _equipItems;
        public JItem RightHandWeapon => GetEquipItem(eEquipItemSlot.RightHand);
        public JItem LeftHandWeapon => GetEquipItem(eEquipItemSlot.LeftHand);
        /// <summary>
        /// Prefers the right hand, and with a two-hand weapon in the right hand both properties
        /// return that same item.
        /// </summary>
        public JItem CurrentWeapon => RightHandWeapon ?? LeftHandWeapon;

        public override void Awake()
        {
            base.Awake();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual void Update()
        {
            // Advances the cool time of every registered use item once per call, and nothing here
            // removes entries from the list.
            m_UseItemList.Values.ForEach(i => i.UpdateCoolTime());
        }

        /// <summary>
        /// Walks the characters from the last one backward, adding a comma before every third, then
        /// reverses the collected list. For "1234567" the collected list is 7,6,5,',',4,3,2,',',1,
        /// which comes back as "1,234,567". Strings of three or fewer characters come back
        /// unchanged, and an empty string gives an empty result.
        /// </summary>
        public static string GetAddCommaMoney(string strMoney)
        {
            var listMoney = new List<char>();

            var iCount = strMoney.Length;
            var str = strMoney;
            for (var i = 0; i < iCount; i++)
            {
                if (i > 0 && (i % 3) == 0)
                {
                    listMoney.Add(',');
                    listMoney.Add(str[iCount - 1 - i]);
                }
                else
                {
                    listMoney.Add(str[iCount - 1 - i]);
                }
            }

            // listMoney was built from the end, so it is copied back to front to restore reading
            // order.
            var listRevMoney = new List<char>();
            for (var i = listMoney.Count - 1; i >= 0; i--)
            {
                listRevMoney.Add(listMoney[i]);
            }

            // The result holds only the visible text.
            return string.Concat(listRevMoney);
        }

        public static string GetAddCommaMoney(long iMoney)
        {
            // Formats the number with default string interpolation before grouping, so 1234567
            // becomes "1,234,567".
            return GetAddCommaMoney($"{iMoney}");
        }

        /// <summary>
        /// Drops every comma and keeps all other characters in their order, without checking that
        /// the rest is numeric.
        /// </summary>
        public static string GetRemoveCommaMoney(string strMoney)
        {
            var listMoney = new List<char>();

            var iCount = strMoney.Length;
            var str = strMoney;
            for (var i = 0; i < iCount; i++)
            {
                if (str[i] != ',')
                {
                    listMoney.Add(str[i]);
                }
            }

            // The result holds only the visible text: "1,234" comes back as "1234".
            return string.Concat(listMoney);
        }

        /// <summary>
        /// Returns a color markup tag chosen by tier: at least 10^12, at least 10^9, at least 10^6,
        /// at least 10^3, or below 1000. The tiers are tested from the largest down, so the first
        /// match wins. For example 5,000,000 fails the first two tests and gets the third tag,
        /// while zero and negative amounts fall through to the last tag.
        /// </summary>
        public static string GetMoneyColor(long nMoney)
        {
            if (nMoney >= 1000000000000)
            {
                return "<C9Color0xfff954b0>";
            } 
            if (nMoney >= 1000000000)
            {
                return "<C9Color0xff9954b0>";
            }
            if (nMoney >= 1000000)
            {
                return "<C9Color0xffb05d54>";
            }
            if (nMoney >= 1000)
            {
                return "<C9Color0xffb07f54>";
            }
            return "<C9Color0xffa8a583>";
        }

        // 사용 아이템 
        public void UseItem(JDataInfo_Item itemType, float count)
        {
            if (itemType == null)
            {
                return;
            }

            // Looks the item up by data key across storage, not by guid, so whichever stored item
            // the key lookup returns is the one consumed.
            var item = FindStorageItemByKey(itemType.Key);
            if (item == null)
            {
                return;
            }

            var current_item_count = 0.0f;
            // When the stock is between 0 and the requested count, the item is cleared from its
            // slot in storage group 0 and the event reports 0, so ItemCount 3 used with count 3
            // removes it. Otherwise a positive stock is reduced, so 5 used with count 2 leaves 3.
            // A negative stock is left as is and reported unchanged.
            if (item.ItemCount >= 0 && item.ItemCount <= count)
            {
                //  인벤토리 슬롯에서 제거!
                var slot_index = FindStorageItemSlotIndex(0, item.Guid);
                SetStorageItem(0, null, slot_index);
            }
            else
            {
                if (item.ItemCount > 0)
                {
                    item.ItemCount -= count;
                }

                current_item_count = item.ItemCount;
            }

            // Listeners receive the item data and the count left after this use.
            JEventHandler.ExecuteEvent(Avatar, "OnAvatarUseItemType", itemType, current_item_count);
        }

        // Equip
        public JItem GetEquipItem(eEquipItemSlot equipslot)
        {
            // Slots at or above Max yield null instead of indexing past the array.
            if (equipslot >= eEquipItemSlot.Max)
            {
                return null;
            }

            // 양손잡기시 왼손의 아이템을 가져온다!
            if (equipslot == eEquipItemSlot.LeftHand && _equipItems[(int)eEquipItemSlot.RightHand] != null)
            {
                // The right-hand item answers a LeftHand query only when it is two-handed, so a
                // one-hand right weapon leaves the LeftHand entry to be read normally.
                if (_equipItems[(int)eEquipItemSlot.RightHand].IsTwoHandWeapon)
                {
                    return _equipItems[(int)eEquipItemSlot.RightHand];
                }
            }

            return _equipItems[(int)equipslot];
        }

        public JItem FindEquipItem(long itemID)
        {
            // Compares NetData.ItemID of each non-null slot and returns the first hit in slot
            // order, or null.
            return _equipItems.Where(s => s != null).FirstOrDefault(s => s.NetData.ItemID == itemID);
        }

        public JItem FindEquipItemByKey(int itemKey)
        {
            // Matches by data key, so if two equipped items share a key the lower slot wins.
            return _equipItems.FirstOrDefault(v => v != null && v.ItemKey == itemKey);
        }

        public bool CanEquipItem(eEquipItemSlot equipSlot, JNetData_Item netItem, int avatarLevel, bool bSendMessage)
        {
            return NetData.CanEquipItem(netItem, avatarLevel, bSendMessage);
        }

        public int FindEquipSlotIndex(long itemID)
        {
            var item = FindEquipItem(itemID);
            if (null == item)
            {
                // -1 means no equipped item has this ItemID.
                return -1;
            }
            return item.SlotIndex;
        }

        public async Task<JEquipItem> EquipItemAsync(JNetData_Item netItem, bool updateNetData, bool netSend)
        {
            // Uses the slot recorded on the item data itself.
            return await EquipItemAsync(netItem.EquipItemSlot, netItem, updateNetData, netSend);
        }

        public async Task<JEquipItem> EquipItemAsync(eEquipItemSlot equipSlot, JNetData_Item netItem, bool updateNetData, bool netSend)
        {
            if (netItem == null)
            {
                return null;
            }

            // Receives every item data that NetData reports as changed, so the list can be pushed
            // through JGameNetClient after the local equip succeeds.
            var updateNetItems = new List<JNetData_Item>();
            if (updateNetData)
            {
                // If NetData rejects the equip, nothing local has changed yet and the method
                // returns null.
                if (NetData.SetEquipItem(equipSlot, netItem, (m) => updateNetItems.Add(m)))
                {
                    // NetData 갱신 성공.
                }
                else
                {
                    return null;
                }
            }

            JEquipItem newItem = null;
            // Weapon slots load the item as a JWeapon and other slots as a plain JEquipItem, both
            // given this avatar's transform.
            if (JDataInfo_Item.IsWeaponItem(equipSlot))
            {
                newItem = await JGameAssetManager.LoadItemAsync<JWeapon>(transform, netItem);
            }
            else
            {
                newItem = await JGameAssetManager.LoadItemAsync<JEquipItem>(transform, netItem);
            }

            if (null == newItem)
            {
                return null;
            }

            // equipItemImpl frees the target slot, or both hands, before storing the new item.
            if (false == equipItemImpl(equipSlot, newItem))
            {
                return null;
            }

            if (netSend)
            {
                // Nearby peers get the avatar ID and the full item data, sent only after the load
                // and local equip have succeeded.
                NetSendMessage(eNetPeerType.All, eNetMulticastType.Around, JNetMessage.MakeSimple("Noti_AvatarEquipItem", Avatar.AvatarID, netItem));

                if (JEngineBase.IsNetClient)
                {
                    // Only a network client pushes the changed slots, and it waits for all of them
                    // together before returning. When updateNetData is false the list is empty and
                    // this completes at once.
                    await Task.WhenAll(updateNetItems.Select(m => JGameNetClient.UpdateEquipItemSlot(m)));
                }
            }

            return newItem;
        }

        public async Task<bool> UnequipItem(long itemID, bool updateNetData, bool netSend)
        {
            var item = this.FindEquipItem(itemID);
            if (null == item)
            {
                return false;
            }

            // The stored SlotIndex is cast back to the slot enum.
            return await UnequipItemBySlotIndex((eEquipItemSlot)item.SlotIndex, updateNetData, netSend);
        }

        public async Task<bool> UnequipItemBySlotIndex(eEquipItemSlot equipSlot, bool updateNetData, bool netSend)
        {
            // Goes through GetEquipItem, so unequipping LeftHand while a two-hand weapon is held
            // finds the right-hand item.
            var targetItem = GetEquipItem(equipSlot);
            if (null == targetItem)
            {
                return false;
            }

            var updateNetItems = new List<JNetData_Item>();
            if (updateNetData)
            {
                if (NetData.UnequipItem(equipSlot, (m) => updateNetItems.Add(m)))
                {
                    // NetData 갱신 성공.
                }
                else
                {
                    return false;
                }
            }

            if (netSend)
            {
                // The unequip notice and the slot pushes go out before the local slot is cleared
                // at the end of the method.
                NetSendMessage(eNetPeerType.All, eNetMulticastType.Around, JNetMessage.MakeSimple("Noti_AvatarUnequipItem", Avatar.AvatarID, equipSlot));

                if (JEngineBase.IsNetClient)
                {
                    await Task.WhenAll(updateNetItems.Select(m => JGameNetClient.UpdateEquipItemSlot(m)));
                }
            }

            // For a null item equipItemImpl just runs unequipItemImpl on the slot, empties it and
            // returns true.
            return equipItemImpl(equipSlot, null);
        }

        public async Task<bool> DropCurrentWeapon(bool updateNetData = true, bool netSend = true)
        {
            // Both hands are read before any change, and with a two-hand weapon the two reads
            // return the same item.
            var rw = this.RightHandWeapon;
            var lw = this.LeftHandWeapon;

            var updateNetItems = new List<JNetData_Item>();

            // The left hand is cleared first, then the right. A NetData rejection on either
            // returns false, and a hand already cleared stays cleared.
            if (null != lw)
            {
                if (updateNetData)
                {
                    // Unequips through the item data rather than by slot.
                    if (NetData.UnequipItem(lw.NetData, (m) => updateNetItems.Add(m)))
                    {
                        // NetData 갱신 성공.
                    }
                    else
                    {
                        return false;
                    }
                }

                equipItemImpl(eEquipItemSlot.LeftHand, null);
            }

            if (null != rw)
            {
                if (updateNetData)
                {
                    if (NetData.UnequipItem(rw.NetData, (m) => updateNetItems.Add(m)))
                    {
                        // NetData 갱신 성공.
                    }
                    else
                    {
                        return false;
                    }
                }

                equipItemImpl(eEquipItemSlot.RightHand, null);
            }

            // Unlike the unequip paths, no notice is broadcast here; only the changed slots are
            // pushed, and only by a network client.
            if (netSend)
            {
                if (JEngineBase.IsNetClient)
                {
                    await Task.WhenAll(updateNetItems.Select(m => JGameNetClient.UpdateEquipItemSlot(m)));
                }
            }

            return true;
        }

        private bool equipItemImpl(eEquipItemSlot equipSlot, JItem item)
        {
            // Equipping a weapon that is not a shield clears both hands first, so a weapon in the
            // other hand is unequipped. A shield, a non-weapon item or a null item clears only its
            // own slot.
            if (JDataInfo_Item.IsWeaponItem(equipSlot) && null != item && item.DataInfo.WeaponType != eWeaponType.LArmor_Shield)
            {
                this.unequipItemImpl(eEquipItemSlot.RightHand);
                this.unequipItemImpl(eEquipItemSlot.LeftHand);
            }
            else
            {
                this.unequipItemImpl(equipSlot);
            }

            this._equipItems[(int)equipSlot] = item;
            if (null != item)
            {
                // When prefab equipping is on, the visual is attached, moved to the avatar's
                // layer, and its second-hand part is attached too if present. The item is told it
                // is equipped either way.
                if (JGameBase.UsingEquipItemPrefab)
                {
                    AttachmentController.Attach(item);
                    JUtil.SetLayer(item.gameObject, gameObject.layer);

                    if (item.SecondHandItem != null)
                    {
                        AttachmentController.Attach(item.SecondHandItem);
                    }
                }
                
                // OnItemEquiped stores this inventory's avatar on the item, so the item's Avatar
                // is set from here until it is unequipped.
                item.OnItemEquiped(this);
            }

            return true;
        }

        private void unequipItemImpl(eEquipItemSlot equipSlot)
        {
            // GetEquipItem may return the two-hand RightHand item for LeftHand, so the RightHand
            // slot is nulled as well when it holds that item.
            var item = GetEquipItem(equipSlot);
            if (null != item)
            {
                // The item drops its avatar link before it is detached and unloaded.
                item.OnItemUnequipped();

                if (JGameBase.UsingEquipItemPrefab)
                {
                    AttachmentController.Detach(item.SecondHandItem, null);
                    AttachmentController.Detach(item, null);
                }
                AvatarRenderer.UnloadItem(item);
                this._equipItems[(int)equipSlot] = null;
                if (this._equipItems[(int)eEquipItemSlot.RightHand] == item)
                {
                    this._equipItems[(int)eEquipItemSlot.RightHand] = null;
                }
            }
        }

        public float GetItemAttackRange(eHandType useAttackItemType, float fAttackRange)
        {
            // Avatars without control authority get the passed range back unchanged, and only the
            // controlling side asks NetItemInventory to adjust it.
            if (false == Avatar.HasControlAuthority)
            {
                return fAttackRange;
            }

            return NetItemInventory.GetItemAttackRange(useAttackItemType, fAttackRange);
        }
        #region Inventory (NetData)

        /// <summary>
        /// Reads the avatar's NetItemInventory. The storage members below call NetItemInventory
        /// directly, each passing its arguments and result through unchanged.
        /// </summary>
        public JNetData_ItemInventory NetData => Avatar.NetItemInventory;

        public List<JNetData_Item>[] StorageItems => NetItemInventory.StorageItemGroups;
        public List<JNetData_Item> GetStorageItems(int itemGroupIndex) => NetItemInventory.GetStorageItems(itemGroupIndex);
        public List<JNetData_Item> MainStorageItems => NetItemInventory.MainStorageItems;
        public IEnumerable<JNetData_Item> AllStorageItems => NetItemInventory.AllStorageItems;

        public JNetData_Item GetStorageItem(int itemGroupIndex, int index) => NetItemInventory.GetStorageItem(itemGroupIndex, index);
        public bool ExistStorageItem(int itemGroupIndex, long item_guid) => NetItemInventory.ExistStorageItem(itemGroupIndex, item_guid);
        public bool ExistStorageItem(int itemGroupIndex, JNetData_Item net_item) => NetItemInventory.ExistStorageItem(itemGroupIndex, net_item);
        public float GetStorageItemCount(int itemGroupIndex, long itemCode) => NetItemInventory.GetStorageItemCount(itemGroupIndex, itemCode);
        public int GetStorageItemCount(int itemGroupIndex) => NetItemInventory.GetStorageItemCount(itemGroupIndex);
        public int GetStorageItemSlotCount(int itemGroupIndex) => NetItemInventory.GetStorageItemSlotCount(itemGroupIndex);
        public int GetEmptyStorageSlotCount(int itemGroupIndex) => NetItemInventory.GetEmptyStorageSlotCount(itemGroupIndex);
        public int GetEmptyStorageSlotCount() => NetItemInventory.GetEmptyStorageSlotCount();
        public int AllStorageItemCount => NetItemInventory.AllStorageItemCount;
        public int MainStorageItemCount => NetItemInventory.MainStorageItemCount;
        public JNetData_Item FindStorageItem(int itemGroupIndex, long item_guid) => NetItemInventory.FindStorageItem(itemGroupIndex, item_guid);
        public JNetData_Item FindStorageItemByKey(int itemGroupIndex, int itemKey) => NetItemInventory.FindStorageItemByKey(itemGroupIndex, itemKey);
        public JNetData_Item FindStorageItem(long item_guid) => NetItemInventory.FindStorageItem(item_guid);
        public JNetData_Item FindStorageItemByKey(int itemKey) => NetItemInventory.FindStorageItemByKey(itemKey);
        public bool HasStorageItemKey(int itemKey) => NetItemInventory.HasStorageItemKey(itemKey);
        public int FindStorageItemGroupIndex(long item_guid) => NetItemInventory.FindStorageItemGroupIndex(item_guid);
        public int FindStorageItemGroupIndexByKey(int itemKey) => NetItemInventory.FindStorageItemGroupIndexByKey(itemKey);
        public int FindEmptyStorageSlotIndex(int itemGroupIndex) => NetItemInventory.FindEmptyStorageSlotIndex(itemGroupIndex);
        public int FindStorageItemSlotIndex(int itemGroupIndex, long item_guid) => NetItemInventory.FindStorageItemSlotIndex(itemGroupIndex, item_guid);
        public JNetData_Item FindStorageItem(int itemGroupIndex, Func<JNetData_Item, bool> Pred) => NetItemInventory.FindStorageItem(itemGroupIndex, Pred);

        public bool SetStorageItem(int itemGroupIndex, JNetData_Item netItem, int slotIndex) => NetItemInventory.SetStorageItem(itemGroupIndex, netItem, slotIndex);
        public bool AddStorageItem(int itemGroupIndex, JNetData_Item net_item) => NetItemInventory.AddStorageItem(itemGroupIndex, net_item);
        public bool RemoveStorageItem(long item_guid, int itemCount) => NetItemInventory.RemoveStorageItem(item_guid, itemCount);
        public bool RemoveStorageItem(JNetData_Item netItem, int itemCount) => NetItemInventory.RemoveStorageItem(netItem, itemCount);
        public void ClearStorageItems(int itemGroupIndex) => NetItemInventory.ClearStorageItems(itemGroupIndex);
        public void ClearStorageItems() => NetItemInventory.ClearStorageItems();
        public bool MoveStorageItem(int itemGroupIndex, int prev_index, int target_index) => NetItemInventory.MoveStorageItem(itemGroupIndex, prev_index, target_index);
        public bool ExtendStorageSlots(int itemGroupIndex, int extendCount) => NetItemInventory.ExtendStorageSlots(itemGroupIndex, extendCount);
        #endregion
       
        public async Task<bool> PickupItemType(long itemType, float count, bool immediatePickup, bool forceEquip)
        {
            return await PickupItemType(itemType, count, immediatePickup, forceEquip, true);
        }
        public async Task<bool> PickupItemType(long itemType, float count, bool immediatePickup, bool forceEquip, bool notifyOnPickup)
        {
            await Task.Delay(0);
            return true;
        }

        // 사용 아이템
        public bool TryUseItem(long itemGuid, bool bAttackMapType)
        {
            // Only storage group 0 is searched, so an item held in another group is not found and
            // the call returns false.
            return TryUseItem(NetItemInventory.FindStorageItem(0, itemGuid), bAttackMapType);
        }
        public bool TryUseItem(JNetData_Item netItem, bool bAttackMapType)
        {
            if (netItem == null)
            {
                return false;
            }

            // Client --> Server 데이터 전송
            if (netItem.DataInfo.IsSpecialUseItem)
            {
                // Special-use items are only forwarded as a network event while networked. The
                // call returns true either way, without the alive or map checks below.
                if (JMessageManager.IsNetwork())
                {
                    JEventHandler.ExecuteNetworkEvent(
                        JGameEvents.OnNetWorkSendServerType_UseSpecialItem,
                        netItem.ItemKey, netItem.DataInfo.Key);
                }
            }
            else
            {
                // Goes on only if the avatar is alive and not observing, and the item fits the
                // map: a consumable on a non-attack map, or an instant-use item on an attack map.
                if (!(false == AvatarStatus.IsDead && AvatarStatus.IsObserverMode() == false && ((!bAttackMapType && netItem.IsConsumableItem) || (bAttackMapType && netItem.IsInstantUseItem))))
                    return false;

                // With the intruder flag set, a message event is raised instead of using the item,
                // and the call still reports true. Without an ActionScriptPCController a different
                // message is raised and false is returned.
                if (NetDataCenter.IsMyAvatarIntruder)
                {
                    JEventHandler.ExecuteEvent<int>(JGameEvents.OnProcessClientParam1Type_PrintMesesageFromEngine,
                        10 // 해킹방지로인해 아이템을 사용할 수 없습니다.
                    );
                }
                else if (null != ActionScriptPCController)
                {
                    ActionScriptPCController.UseItemProcess(netItem);
                }
                else
                {
                    JEventHandler.ExecuteEvent<int>(JGameEvents.OnProcessClientParam1Type_PrintMesesageFromEngine,
                        11 // 아이템을 사용할수 없는 상태 입니다.
                    );
                    return false;
                }
            }

            return true;
        }

        public void AddUseItemList(JNetData_Item pItemInfo)
        {
            // Indexer assignment adds or replaces, so re-adding an item with an existing key never
            // throws.
            m_UseItemList[pItemInfo.ItemKey] = pItemInfo;
        }
    }
}
