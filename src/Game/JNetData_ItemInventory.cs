/*
 * Models a character's inventory: money and material counters, ten storage groups of slot lists
 * where a null entry is an empty slot, and an equipment array indexed by eEquipItemSlot. Storage
 * calls look items up by ItemID, ItemKey or Guid by walking the lists. Adding merges into a
 * stackable slot or takes the first empty one, and removal nulls the slot so other items keep
 * their positions. Equipping first pulls the item out of main storage (group 0) and unequips the
 * current occupants. UnequipItem puts each occupant into a free group-0 slot and reports every
 * item whose place changed through the optional onUpdateItem callback. Nearby classes hold item
 * options, store items and store category, product and price records.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zensator.Game
{
    //========================================================================================================
	/** 소지품 정보
	*/
	[Serializable]
	public class JNetData_ItemInventory : JNetData
	{
		//----------------------------------------------------------------------------------------------------
		// constants
		public const int MaxStorageGroup    = 10;

        //----------------------------------------------------------------------------------------------------
        // fields
        public long                         ItemInventoryID;
        public long                         OwnerID;

        /// <summary>
        /// Sized by the constructor (4 by default) and zero-filled; the index is the money type.
        /// </summary>
        public int[]                        Moneys;
        public int[]                        Materials;

        /// <summary>
        /// Each group is a list whose Count is its slot count; null entries are empty slots that
        /// items can move into.
        /// </summary>
        public List<JNetData_Item>[]        StorageItemGroups = new List<JNetData_Item>[MaxStorageGroup];

		/// <summary>
		/// Holds 14 entries indexed by (int)eEquipItemSlot; GetEquipItem returns null for any slot
		/// value of 14 or more.
		/// </summary>
		public JNetData_Item[]              EquipItems = new JNetData_Item[14];

        //----------------------------------------------------------------------------------------------------
        // properties
        public JNetData_Item                RightHandWeapon => GetEquipItem(eEquipItemSlot.RightHand);
        /// <summary>
        /// Goes through GetEquipItem, so a two-handed item at index 6 is returned for the left hand
        /// even when the left-hand entry is empty.
        /// </summary>
        public JNetData_Item                LeftHandWeapon  => GetEquipItem(eEquipItemSlot.LeftHand);

        // 현재 사용 중인 무기
        public JNetData_Item                CurrentWeapon   => RightHandWeapon ?? LeftHandWeapon;

        // 장착 중인 무기의 타입
        public eWeaponType                  CurrentWeaponType => CurrentWeapon == null ? eWeaponType.Fighter: CurrentWeapon.WeaponType;

        //----------------------------------------------------------------------------------------------------
        public JNetData_ItemInventory(int moneyTypeCount, int mtrlTypeCount)
		{
			Moneys = new int[moneyTypeCount];
			Materials = new int[mtrlTypeCount];

			// Every group receives a list, so later lookups never meet a null group here; the
			// groups other than 0 start with zero slots.
			for (int i = 0; i < StorageItemGroups.Length; ++i)
            {
				StorageItemGroups[i] = new List<JNetData_Item>();
            }

			// ExtendStorageSlots takes a target size, so group 0 starts with 25 null slots while
			// the other groups can hold nothing until extended.
			ExtendStorageSlots(0, 25);
		}

        /// <summary>
        /// Defaults to 4 money types and 2 material types.
        /// </summary>
        public JNetData_ItemInventory() : this(4, 2)
        {

        }

		//----------------------------------------------------------------------------------------------------
		public List<JNetData_Item> GetStorageItems(int groupIndex)
        {
			return StorageItemGroups.Get(groupIndex);
        }

		public List<JNetData_Item>              MainStorageItems => GetStorageItems(0);

		/// <summary>
		/// Flattens the groups in group order and then slot order, skipping empty slots; it is
		/// evaluated lazily, so each use sees the current contents.
		/// </summary>
		public IEnumerable<JNetData_Item>       AllStorageItems => StorageItemGroups.SelectMany(si => si.Where(i => i != null));

		public int GetStorageItemCount(int groupIndex, long itemCode)
        {
			// Sums units rather than slots, casting each ItemCount to int; with stacks of 3 and 5
			// of the same key the result is 8.
			return GetStorageItems(groupIndex).Where(d => d != null && d.ItemKey == itemCode).Sum(d => (int)d.ItemCount);
        }

		public int GetStorageItemCount(int groupIndex)
        {
			return GetStorageItems(groupIndex).Where(d => d != null).Sum(d => (int)d.ItemCount);
		}

		/// <summary>
		/// Counts slots, empty ones included; it differs from GetStorageItemCount, which counts
		/// units.
		/// </summary>
		public int GetStorageItemSlotCount(int groupIndex)
		{
			return GetStorageItems(groupIndex).Count;
		}

		public int GetEmptyStorageSlotCount(int groupIndex)
        {
			return GetStorageItems(groupIndex).Count(d => d == null);
		}

		/// <summary>
		/// Skips null groups and counts the empty slots across every remaining group.
		/// </summary>
		public int GetEmptyStorageSlotCount()
        {
			return StorageItemGroups.Where(si => si != null).Sum(si => si.Count(d => d == null));
		}

		public int                              AllStorageItemCount => AllStorageItems.Select(i => (int)i.ItemCount).Sum();
		public int								MainStorageItemCount => GetStorageItemCount(0);
		public int                              MainStorageEmptySlotCount => GetEmptyStorageSlotCount(0);

        public bool ExistStorageItem(int groupIndex, long itemID)
        {
			// Matches on Guid, whereas the Find* methods below match on ItemID.
			return GetStorageItems(groupIndex).Any(i => i != null && i.Guid == itemID);
        }

		public bool ExistStorageItem(int groupIndex, JNetData_Item net_item)
		{
			if (net_item == null)
			{
				return false;
			}

			return ExistStorageItem(groupIndex, net_item.Guid);
		}

		public bool ExistStorageItem(long itemID)
        {
			// No null check is needed because AllStorageItems already drops empty slots.
			return AllStorageItems.Any(i => i.Guid == itemID);
		}

		public bool ExistStorageItem(JNetData_Item net_item)
		{
			if (net_item == null)
			{
				return false;
			}

			return ExistStorageItem(net_item.Guid);
		}

		public JNetData_Item GetStorageItem(int groupIndex, int index)
        {
			return GetStorageItems(groupIndex).Get(index);
        }

		public JNetData_Item GetStorageItem(int index)
		{
			return MainStorageItems.Get(index);
		}

		public JNetData_Item                FindStorageItem(int groupIndex, long itemID) => GetStorageItems(groupIndex).FirstOrDefault(v => v != null && v.ItemID == itemID);
		public JNetData_Item                FindStorageItemByKey(int groupIndex, int itemKey) => GetStorageItems(groupIndex).FirstOrDefault(v => v != null && v.ItemKey == itemKey);
		/// <summary>
		/// First match in group order, then slot order, so an ItemID held in two groups resolves to
		/// the lower group.
		/// </summary>
		public JNetData_Item                FindStorageItem(long itemID) => AllStorageItems.FirstOrDefault(v => v != null && v.ItemID == itemID);
		public JNetData_Item                FindStorageItemByKey(int itemKey) => AllStorageItems.FirstOrDefault(v => v != null && v.ItemKey == itemKey);
        /// <summary>
        /// The group version passes empty slots to Pred as null, so Pred must accept null; the
        /// all-groups version below never receives null.
        /// </summary>
        public JNetData_Item                FindStorageItem(int groupIndex, Func<JNetData_Item, bool> Pred) => GetStorageItems(groupIndex).FirstOrDefault(v => Pred(v));
        public JNetData_Item                FindStorageItem(Func<JNetData_Item, bool> Pred) => AllStorageItems.FirstOrDefault(v => Pred(v));
        public bool                         HasStorageItemKey(int itemKey)  => FindStorageItemByKey(itemKey) != null;

        /// <summary>
        /// Returns -1 when no group holds the ItemID; RemoveStorageItem and AddStorageItem use this
        /// index to reach the item's list.
        /// </summary>
        public int							FindStorageItemGroupIndex(long itemID) => StorageItemGroups.FindIndex(m => m.Exists(i => i != null && i.ItemID == itemID));
        public int FindStorageItemGroupIndexByKey(int itemKey) => StorageItemGroups.FindIndex(si => si.Exists(i => i != null && i.ItemKey == itemKey));
    	/// <summary>
    	/// Returns -1 when every slot in the group is taken, which AddStorageItem and UnequipItem
    	/// read as "full".
    	/// </summary>
    	public int FindEmptyStorageSlotIndex(int groupIndex) => GetStorageItems(groupIndex).FindIndex(item => item == null);
        public int FindEmptyStorageSlotIndex() => FindEmptyStorageSlotIndex(0);
        public int FindStorageItemSlotIndex(int groupIndex, long itemID) => GetStorageItems(groupIndex).FindIndex(item => item != null && item.ItemID == itemID);
        public int FindStorageItemSlotIndex(long itemID) => FindStorageItemSlotIndex(0, itemID);

        public int							FindOverlapStorageSlotIndex(int itemKey, float itemCount) => FindOverlapStorageSlotIndex(0, itemKey, itemCount);
        /// <summary>
        /// A slot qualifies only if it holds the same key, its type allows stacking, and the
        /// combined count stays within OverrlapNum; a stack of 8 with a limit of 10 takes 2 more
        /// (10 &lt;= 10) but not 3.
        /// </summary>
        public int FindOverlapStorageSlotIndex(int groupIndex, int itemKey, float itemCount) => GetStorageItems(groupIndex).FindIndex(m => m != null && m.ItemKey == itemKey && m.DataInfo.OverlapType == (int)eCountItemType.C9CIT_CAN && m.ItemCount+ itemCount <= m.DataInfo.OverrlapNum);

		/// <summary>
		/// Writes directly into the slot; a null netItem empties it, and the item's previous slot
		/// elsewhere is left untouched.
		/// </summary>
		public bool                         SetStorageItem(int groupIndex, JNetData_Item netItem, int slotIndex)
        {
			var storage_items = GetStorageItems(groupIndex);

			// An index outside the group's current slot count is refused, so a group must be
			// extended before slots past its end can be set.
			if (slotIndex >= storage_items.Count || slotIndex < 0)
            {
				return false;
            }

			storage_items[slotIndex] = netItem;

			if (netItem != null)
            {
				netItem.SlotLocation = eInvenSlotLocation.C9IL_ITEM_INVEN;
				netItem.SlotIndex = slotIndex;
            }

			return true;
        }

		public bool                         AddStorageItem(int groupIndex, JNetData_Item netItem)
		{
			if (netItem == null)
			{
				return false;
			}

			var storage_items = GetStorageItems(groupIndex);

			// An item already held (searched across all groups) is written back at its own
			// SlotIndex in the group that holds it.
			if (FindStorageItem(netItem.ItemID) != null)
			{
				GetStorageItems(FindStorageItemGroupIndex(netItem.ItemID))[netItem.SlotIndex] = netItem;
				return true;
			}

			// Stacking onto an existing slot is tried before taking an empty slot, so a partial
			// stack fills up first.
			var targetIndex = FindOverlapStorageSlotIndex(groupIndex, netItem.ItemKey, netItem.ItemCount);

			if (targetIndex >= 0)
			{
				// Only the existing stack's count grows; netItem itself is not stored, yet its
				// SlotIndex and SlotLocation below still point at that stack's slot.
				storage_items[targetIndex].ItemCount += netItem.ItemCount;
			}
			else
			{
				// Falls back to the first empty slot; with none left nothing changes and the call
				// returns false.
				targetIndex = FindEmptyStorageSlotIndex(groupIndex);

				if (targetIndex < 0)
				{
					return false;
				}

				storage_items[targetIndex] = netItem;
			}

			netItem.SlotIndex = targetIndex;
			netItem.SlotLocation = eInvenSlotLocation.C9IL_ITEM_INVEN;

			return true;
		}

        public bool SetStorageItem(JNetData_Item netItem, int slotIndex) => SetStorageItem(0, netItem, slotIndex);
        public bool AddStorageItem(JNetData_Item netItem) => AddStorageItem(0, netItem);
   
        /// <summary>
        /// Searches all groups by ItemID; an unknown ID returns false without changing anything.
        /// </summary>
        public bool RemoveStorageItem(long itemID, int itemCount = 1)
        {
            var found = FindStorageItem(itemID);

			return found != null && RemoveStorageItem(found, itemCount);
        }

        public bool                         RemoveStorageItem(JNetData_Item netItem, int itemCount = 1)
		{
			if(netItem == null)
				return false;

			var items = GetStorageItems(FindStorageItemGroupIndex(netItem.ItemID));

			if (items == null)
			{
				return false;
			}

			// With more units than requested, the count is reduced and false is returned; true
			// comes back only when the slot is emptied. For example, a count of 5 with 2 removed
			// leaves 3 and returns false, while a count of 2 with 2 removed nulls the slot.
			if(netItem.ItemCount > itemCount)
			{
				netItem.ItemCount = netItem.ItemCount - itemCount;
				return false;
			}

			// The slot is emptied (null), so the other items keep their slots.
			items[items.FindIndex(m => m != null && m.ItemID == netItem.ItemID)] = null;

            return true;
		}

		public void                         ClearStorageItems(int groupIndex)
		{
			// List.Clear removes the slots themselves rather than nulling them, so the group has
			// zero slots afterwards until ExtendStorageSlots is called again.
			GetStorageItems(groupIndex).Clear();
		}

		public void                         ClearStorageItems()
		{
            StorageItemGroups.ForEach(si => si.Clear());
		}

		public bool                         MoveStorageItem(int groupIndex, int prevIndex, int targetIndex)
		{
			var storage_items = GetStorageItems(groupIndex);

			// Equal indexes or an index at or beyond the slot count return false with nothing
			// moved.
			if (prevIndex == targetIndex || storage_items.Count <= prevIndex || storage_items.Count <= targetIndex)
			{
				return false;
			}

			var prevValue = storage_items[prevIndex];
			var nextValue = storage_items[targetIndex];

			storage_items[targetIndex] = prevValue;
			storage_items[prevIndex] = nextValue;

            // Both moved items get their SlotIndex updated, and an empty slot can be either end of
            // the swap.
            if (prevValue != null) { prevValue.SlotIndex = targetIndex; }
            if (nextValue != null) { nextValue.SlotIndex = prevIndex; }

			return true;
		}

		/// <summary>
		/// extendCount is the target slot count, not an increment: a 25-slot group asked for 30
		/// gains 5 null slots, and one asked for 20 gains none.
		/// </summary>
		public bool                         ExtendStorageSlots(int groupIndex, int extendCount)
		{
			var items = GetStorageItems(groupIndex);

			for (int i = items.Count; i < extendCount; ++i)
			{
				items.Add(null);
			}

			// Slots are added before the check, so a result of false still leaves the group grown
			// past 100.
			return items.Count <= 100 ? true : false;
		}

		public bool							SortInvenItemInfo(int itemGroupIndex)
		{
			return false;
		}

        #region ITEM COMPARISON ROUTINE


        //---------------------------------------------------------------------------------------------
		public int                          CSortItemCompare(JNetData_Item pItemA, JNetData_Item pItemB)
		{
			if (pItemA == pItemB)
			{
				return 0;
			}

			if (pItemA == null)
			{
				return 0;
			}

			if (pItemB == null)
			{
				return -1;
			}

			// 우선순위 1 대분류로 정렬 오름 차순 
			if (pItemA.DataInfo.LargeCategory < pItemB.DataInfo.LargeCategory)
			{
				return -1;
			}
			else if (pItemA.DataInfo.LargeCategory > pItemB.DataInfo.LargeCategory)
			{
				return 1;
			}

			// 우선순위 2 중분류로 정렬 오름 차순 
			if (pItemA.DataInfo.MiddleCategory < pItemB.DataInfo.MiddleCategory)
			{
				return -1;
			}
			else if (pItemA.DataInfo.MiddleCategory > pItemB.DataInfo.MiddleCategory)
			{
				return 1;
			}

			// 우선순위 3 등급으로 정렬 내림 차순 
			if (pItemA.DataInfo.Grade > pItemB.DataInfo.Grade)
			{
				return -1;
			}
			else if (pItemA.DataInfo.Grade < pItemB.DataInfo.Grade)
			{
				return 1;
			}

            return 0;
        }
		#endregion //ITEM COMPARISON ROUTINE

		public bool IsInventoryFull(int itemGroupIndex, JDataInfo_Item di_item, int nCount)
		{
			return false;
		}

		// 장착 무기 얻기
		public JNetData_Item                GetEquipItem(eEquipItemSlot equipslot)
        {
			if (EquipItems.Length <= (int)equipslot)
            {
				return null;
            }

			// 왼손이면서 양손무기 반환
			if (equipslot == eEquipItemSlot.LeftHand && EquipItems[6] != null && EquipItems[6].IsTwoHandWeapon)
            {
				return EquipItems[6];
            }

			return EquipItems[(int)equipslot];
		}

        /// <summary>
        /// Matches on ItemID among the worn entries and returns null when nothing worn has that ID.
        /// </summary>
        public JNetData_Item FindEquipItem(long itemID) => EquipItems.FirstOrDefault(s => s != null && s.ItemID == itemID);

		/// <summary>
		/// A null netItem skips the storage and unequip steps and just clears the slot, which is
		/// how UnequipItem empties an equip entry.
		/// </summary>
		public bool                         SetEquipItem(eEquipItemSlot equipSlot, JNetData_Item netItem, Action<JNetData_Item> onUpdateItem = null)
		{
			// PS_CE_NONE cannot be indexed as a real slot, so it is refused.
			if (equipSlot == eEquipItemSlot.PS_CE_NONE)
			{
				return false;
			}

			if (netItem != null)
			{
				// Clears the main-storage slot that holds the item (found by its ID, as an equip
				// notice's copy says it is equipped and a field item names no slot) before equipping,
				// so it is not held in both places and the worn item can take that slot.
				int storageSlotIndex = FindStorageItemSlotIndex(netItem.ItemID);
				if (storageSlotIndex >= 0)
				{
					SetStorageItem(0, null, storageSlotIndex);
				}
				// An item from elsewhere is not put on over a worn one that no free slot can take.
				else if (GetEquipItem(equipSlot) != null && FindEmptyStorageSlotIndex() < 0)
				{
					return false;
				}
			
				// 무기를 교체하려고 할때는 기존 장비 부터 삭제 한다.

				var dataInfo = netItem.DataInfo;

				// 방패의 경우~
				if (JDataInfo_Item.IsWeaponItem(equipSlot) && dataInfo.WeaponType != eWeaponType.LArmor_Shield)
				{
					// Each unequip needs a free main-storage slot; when none is left for the left hand,
					// its item stays in the array (and is overwritten below when it is equipSlot).
					UnequipItem(eEquipItemSlot.RightHand, onUpdateItem);
					UnequipItem(eEquipItemSlot.LeftHand, onUpdateItem);
				}
				else
				{
					UnequipItem(equipSlot, onUpdateItem);
				}
			}

			if (netItem != null)
			{
				// SlotIndex now holds the equip slot number rather than a storage index, and
				// SlotLocation records the move to equipment.
				netItem.SlotIndex = (int)equipSlot;
				netItem.SlotLocation = eInvenSlotLocation.C9IL_ITEM_EQUIP;
				onUpdateItem?.Invoke(netItem);
			}

			// The array is written last so that the UnequipItem calls above still see the old
			// occupant.
			EquipItems[(int)equipSlot] = netItem;

			return true;
		}

		/// <summary>
		/// Looks the item up in storage only, across all groups; an ID not found there gives null
		/// and therefore false.
		/// </summary>
		public bool EquipItem(long itemID, Action<JNetData_Item> onUpdateItem = null)
        {
			return EquipItem(FindStorageItem(itemID), onUpdateItem);
        }

		public bool EquipItem(JNetData_Item netItem, Action<JNetData_Item> onUpdateItem = null)
        {
			if (netItem == null)
            {
				return false;
            }

			// The target slot comes from the item's own EquipItemSlot, not from a caller-chosen
			// slot.
			return SetEquipItem(netItem.EquipItemSlot, netItem, onUpdateItem);
        }

		public bool UnequipItem(JNetData_Item netItem, Action<JNetData_Item> onUpdateItem = null)
        {
			// The free group-0 slot is found before anything changes, so a full main storage
			// leaves the item worn and returns false.
			var emptySlotIndex = FindEmptyStorageSlotIndex();
			if (netItem == null || emptySlotIndex < 0)
			{
				return false;
			}

			// The slot to clear is taken from the item itself, so a two-handed item reached
			// through the left hand is cleared from its own entry.
			SetEquipItem(netItem.EquipItemSlot, null, onUpdateItem);
			// Storing it in group 0 resets SlotLocation to the inventory and SlotIndex to the free
			// slot found above.
			SetStorageItem(netItem, emptySlotIndex);
			// The callback runs once for the unequipped item here; the null SetEquipItem call
			// above does not invoke it.
			onUpdateItem?.Invoke(netItem);

			return true;
		}

		public bool UnequipItem(long itemID, Action<JNetData_Item> onUpdateItem = null)
        {
			return UnequipItem(FindEquipItem(itemID), onUpdateItem);
        }

		public bool UnequipItem(eEquipItemSlot itemType, Action<JNetData_Item> onUpdateItem = null)
        {
			return UnequipItem(GetEquipItem(itemType), onUpdateItem);
        }

		public void ResetEquipItems()
		{
			// Nulls all equip entries without moving the items into storage or invoking any
			// callback.
			Array.Clear(EquipItems, 0, EquipItems.Length);
		}

		// 아바타 레벨 필요 1
		// 아바타 클래스 적합 2
		// 필요 클래스  3
		// 필요 힘 4
		// 필요 체력 5
		// 필요 공격력 6
		// 필요 명중력 7
		// 아이템 타입으로 장착 가능한지 체크
		public bool CanEquipItem(JNetData_Item netItem, int avatarLevel, bool bSendMessage)
        {
			// Stays false unless the slot and category checks below match.
			bool _Result = false;

			if (netItem == null)
			{
				return false;
			}

			var dataInfo = netItem.DataInfo;

			// 이 함수는 장비 착용 가능한지 파악하는 일이기 때문에, 장비 이외에는 모두 탈출
			if (dataInfo.LargeCategory != (int)eItemLargeCategory.Equipment &&
                dataInfo.MiddleCategory != (int)eItemMiddleCategory.AL_EM_15_PET &&
				dataInfo.MiddleCategory != (int)eItemMiddleCategory.AL_EM_16_FLAG)
			{
				return false;
			}

			// An item with zero or negative durability cannot be worn.
			if (netItem.CurDurability <= 0)
            {
				return false;
            }

			// 레벨이 안 따라가면 장착이 불가능
			if (dataInfo.UseLevel > avatarLevel)
            {
				if (bSendMessage == true)
				{
					// The engine message event is raised with parameter 0 only when bSendMessage
					// is true; the call returns false either way.
					JEventHandler.ExecuteEvent<int>(JGameEvents.OnProcessClientParam1Type_PrintMesesageFromEngine, 0);
				}

				return false;
            }

			eEquipItemSlot equipSlot = dataInfo.EquipItemSlot;

            // Only LargeCategory Equipment has a case, so an item that passed the filter above
            // only as a pet or flag reaches no case and yields false.
            switch (dataInfo.LargeCategory)
			{
			case (int)eItemLargeCategory.Equipment:

                // The item's own slot must agree with its middle category; the hand slots check
                // the weapon flags instead.
                switch (equipSlot)
                {
                case eEquipItemSlot.Head:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_00_HELM) { _Result = true; }
                    break;
                case eEquipItemSlot.Shoulder:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_01_SHOULDER) { _Result = true; }
                    break;
                case eEquipItemSlot.Chest:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_02_ARMOR) { _Result = true; }
                    break;
                case eEquipItemSlot.Leg:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_03_LEG) { _Result = true; }
                    break;
                case eEquipItemSlot.Palm:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_04_GLOVE) { _Result = true; }
                    break;
                case eEquipItemSlot.Foot:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_05_BOOTS) { _Result = true; }
                    break;
                case eEquipItemSlot.Waist:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_06_BELT) { _Result = true; }
                    break;
                case eEquipItemSlot.Wrist:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_07_BRACELET) { _Result = true; }
                    break;
                // Both finger slots accept rings.
                case eEquipItemSlot.RightFinger: 
                case eEquipItemSlot.LeftFinger:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_08_RING) { _Result = true; }
                    break;
                case eEquipItemSlot.Ear:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_09_PIERCING) { _Result = true; }
                    break;
                case eEquipItemSlot.Neck:
                    if (dataInfo.MiddleCategory == (int)eItemMiddleCategory.AL_EM_10_NECKLACE) { _Result = true; }
                    break;
                case eEquipItemSlot.RightHand:
                    if (dataInfo.IsRightHandWeapon == true) { _Result = true; }
                    break;
                case eEquipItemSlot.LeftHand:
                    if (dataInfo.IsLeftHandWeapon == true) { _Result = true; }
                    break;
                default:
                    break;
				}
                break;
			}

			return _Result;
		}

		/// <summary>
		/// A positive fAttackRange overrides the item range; otherwise the hand's weapon DAR is
		/// used, with the left hand falling back to a two-handed right-hand weapon. For example,
		/// with range 0, an empty left hand and a two-handed right weapon of DAR 250, the result is
		/// 250.
		/// </summary>
		public float GetItemAttackRange(eHandType useAttackItemType, float fAttackRange)
		{
			if (fAttackRange > 0)
            {
				return fAttackRange;
            }

			float item_range = 0f;

            if (useAttackItemType == eHandType.Left)
			{
				if (EquipItems[(int)eEquipItemSlot.LeftHand] != null)
                {
					item_range = EquipItems[(int)eEquipItemSlot.LeftHand].DataInfo.DAR;
                }
				else if (EquipItems[(int)eEquipItemSlot.RightHand] != null && EquipItems[(int)eEquipItemSlot.RightHand].IsTwoHandWeapon)
				{
					item_range = EquipItems[(int)eEquipItemSlot.RightHand].DataInfo.DAR;
				}
			}
			else if (useAttackItemType == eHandType.Right && EquipItems[(int)eEquipItemSlot.RightHand] != null)
			{
				item_range = EquipItems[(int)eEquipItemSlot.RightHand].DataInfo.DAR;
			}

			// No weapon, a weapon without a positive DAR, or a hand type other than Left or Right
			// all give the default of 100.
			if (item_range <= 0)
            {
				return 100;
            }

			return item_range;
		}

		public bool CheckTwoHandSpace(JNetData_Item pSelect, JNetData_Item pCurent)
        {
			return true;
        }
	}

    //========================================================================================================
    /** 데이터 : 소지품 스템 */
	[Serializable]
	public class JNetData_ItemOption
	{
		public int              ItemOptionKey;

        /// <summary>
        /// The cached option data is not serialized and is looked up again from ItemOptionKey on
        /// first access.
        /// </summary>
        [NonSerialized]
        protected JDataInfo_ItemOption _dataInfo;

        public JDataInfo_ItemOption DataInfo => DataInfo_Option;

        public JDataInfo_ItemOption DataInfo_Option
        {
            get
            {
                // The lookup repeats on every read while FindItemOption keeps returning null.
                if( null == _dataInfo ) { _dataInfo = JGameDataInfoManager.FindItemOption(ItemOptionKey); }
                return _dataInfo;
            }
            set
            {
                _dataInfo = value;
                // Setting null clears the cache but keeps ItemOptionKey, so the next read looks up
                // the old key again.
                if( null == value ) { return; }
                ItemOptionKey = _dataInfo.Key; 
            }
        }
        // ----- 데이터값 ----- //
        public int Value1;
        public int Value2;
        public int Value3;
	}

    //========================================================================================================
    /** 데이터 : 상점 아이템 */
	[Serializable]
	public class JNetData_StoreItem : JNetData
	{
    	public long             StoreItemID;
		public int              ItemKey;

        [NonSerialized]
        protected JDataInfo_Item _dataInfo;

        public JDataInfo_Item   DataInfo => DataInfo_Item;
		/// <summary>
		/// Both prices come from the item data looked up by ItemKey, not from fields of this
		/// record.
		/// </summary>
		public int              BuyPrice => DataInfo_Item.BuyPrice;
		public int              SellPrice => DataInfo_Item.SellPrice;

        public JDataInfo_Item DataInfo_Item
        {
            get
            {
                if (_dataInfo == null)
                {
                    _dataInfo = JGameDataInfoManager.FindItem(ItemKey);
                    // The assertion flags an ItemKey with no item data; the null is still cached
                    // as null and returned.
                    JDebug.Assert(_dataInfo != null, "");
                }
                return _dataInfo;
            }
        }
    }

	public class JNetData_ItemBase
	{
		public long            _itemid { get; set; }
		public string _name { get; set; }//itemkey
    }

    //-------------------------------------------------------------------
	public class JNetData_Item2 : JNetData_InvenSlotElement
	{
    	public int ItemKey;
		/// <summary>
		/// Looks up the item data on every access, without caching.
		/// </summary>
		public virtual JDataInfo_Item DataInfoValue => JGameDataInfoManager.FindItem(ItemKey);

		public JDataInfo_Item DataInfo => DataInfoValue;

		public override string IconName  => DataInfo.IconName;

		public virtual int[] UseClassKey => DataInfo.UseClassKey;

        /// <summary>
        /// -1 is the starting count before any value is set.
        /// </summary>
        public float ItemCount = -1;
    }

	public class JNetData_ConsumableItem : JNetData_Item
	{
	}

    //========================================================================================================
    /** 데이터 : 상점 메인 카테고리 */
    [Serializable]
    public class JNetData_Store_MainCategory
	{
		public long StoreMainCategoryID { get; set; }
		public string StoreMainCategoryName { get; set; }
		public int Order { get; set; }
		public bool IsActive { get; set; }//활성화 비활성화

		public List<JNetData_Store_SubCategory> StoreSubCategoryLst { get; set; }
	}

    //========================================================================================================
    /** 데이터 : 상점 서브 카테고리 */
    [Serializable]
	public class JNetData_Store_SubCategory
	{
		public long StoreSubCategoryID { get; set; }
		public long StoreMainCategoryID { get; set; }
		public string StoreSubCategoryName { get; set; }
		/// <summary>
		/// New subcategories start with Order 99.
		/// </summary>
		public int Order { get; set; } = 99;
		public bool IsActive { get; set; }//활성화 비활성화

		public List<JNetData_Store> StoreLst { get; set; }
	}

    //========================================================================================================
    /** 데이터 : 상점 */
    [Serializable]
	public class JNetData_Store
	{
		public long StoreID { get; set; }
		public long ItemID { get; set; }
		public long StoreSubCategoryID { get; set; }
		/// <summary>
		/// A new product starts with a quantity of 1.
		/// </summary>
		public int StoreProductea { get; set; } = 1;
		public string StoreProductName { get; set; }
		public string StoreProductComments { get; set; }

		public bool IsBest { get; set; }//베스트 상품 유무
		public bool IsActive { get; set; }//활성화 비활성화

		public List<JNetData_StorePrice> StorePrice { get; set; }
	}

    //========================================================================================================
    /** 데이터 : 가격 */
    [Serializable]
    public class JNetData_StorePrice
    {
		public long StorePriceID { get; set; }
		public int MoneyType { get; set; }
		public int Prices { get; set; }
		public long StoreID { get; set; }
		/// <summary>
		/// A new price starts active, whereas the category, subcategory and product IsActive flags
		/// start false.
		/// </summary>
		public bool IsActive { get; set; } = true;


    }
}
