/*
 * Inventory window that rebuilds its slot grid from the client item inventory each time the tab
 * changes. OnEnable caches the inventory and avatar data, then selects the Normal tab, which shows
 * only that tab's slot root and calls RefreshInventorySlots. The rebuild creates one slot per main
 * storage item, one Add slot, and Lock slots for the rest of the open count. Awake sets Instance,
 * which the equip slot uses to call RefreshInventorySlots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
	public class JWindow_Inventory : JWindow_base
	{
		public enum eSubTab
		{
			Normal = 0,
			Cash,
			Public,
			Max,
		}

		public enum eSlotCount
		{
			OpenCount = 0,
			MaxCount,
			Max
		}

		public enum eSelectionMode
		{
			Single = 0,
			Multi,
		}

		[System.Serializable]
		public class NInvenSlotSetting
		{
			public GameObject	ListItemPrefab;
			public Transform[]	ListItemRoots = new Transform[3];
		}

		[System.Serializable]
		public class NUserAssetSetting
		{
			public Text		TextMoney;
			public Text		TextInvenWeight;
			public Slider	SliderInvenWeight;
		}

		public static JWindow_Inventory Instance;
		
		public NInvenSlotSetting InvenSlotSetting = new NInvenSlotSetting();


		public NUserAssetSetting		UserAssetSetting = new NUserAssetSetting();

		[HideInInspector]
		public	eSelectionMode		_selectionMode = eSelectionMode.Single;

		protected JListItem_InvenItemSlot _selectedSlot = null;
		/// <summary>
		/// Null when no slot is selected.
		/// </summary>
		public JNetData_Item SelectedNetItem
		{
			get
			{
				return _selectedSlot?.NetData;
			}
		}

		protected eSubTab	_currentTab;

		protected JNetData_Avatar		_netAvatar;
		protected JNetData_ItemInventory _netInventory;

		public override void Awake()
		{
			base.Awake();

			Instance = this;
			_selectionMode = eSelectionMode.Single;
		}


		public void Update ()
		{
		}

		public void OnEnable()
		{
			_netInventory = JNetDataCenter.ClientInstance.NetItemInventory;
			_netAvatar = JNetDataCenter.ClientInstance.NetMyAvatar;

			initInventoryUI();
		}

		public override void OnDisable()
		{
			base.OnDisable();
		}

		public void ChangeTab(eSubTab subTab)
		{
			_currentTab = subTab;

			// Each root's index matches an eSubTab value, so only the chosen tab's root stays
			// active.
			for (int i=0; i<InvenSlotSetting.ListItemRoots.Length; i++)
			{
				InvenSlotSetting.ListItemRoots[i].gameObject.SetActive(i == (int)subTab);
			}
			RefreshInventorySlots();
		}

		public void OnClick_ChangeTab(int subTab)
		{
			ChangeTab((eSubTab)subTab);
		}

		//----------------------------------- 인벤토리 세팅 -----------------------------------

		protected void initInventoryUI()
		{
			ChangeTab(eSubTab.Normal);
		}

		public void RefreshInventorySlots()
		{
			var listItemRoot = InvenSlotSetting.ListItemRoots[(int)_currentTab];

			ClearListItem(listItemRoot);
			int openSlotCount = 100;
			int itemSlotCount = 0;

			int slotIndex = 0;
			// Reads MainStorageItems whatever the current tab is. Slot indices start at 0 and
			// continue through the Add and Lock slots.
			foreach (var netItem in _netInventory.MainStorageItems)
			{
				JListItem_InvenItemSlot itemSlot = AddListItem<JListItem_InvenItemSlot>(InvenSlotSetting.ListItemPrefab, listItemRoot, true);
				// SetData runs with false before SetSlotIndex, so nothing is written back to
				// storage during the rebuild.
				itemSlot.SetData(netItem, false);
				itemSlot.SetSlotIndex(slotIndex++);


				itemSlotCount++;
			}

			/* 아이템 추가 슬롯
			 */
			var addSlot = AddListItem<JListItem_InvenItemSlot>(InvenSlotSetting.ListItemPrefab, listItemRoot, true);
			addSlot.SetSlotState(slotIndex++, JListItem_InvenItemSlot.eSlotState.Add);

			/* 아이템 락 슬롯
			 */
			for (int i = itemSlotCount; i < openSlotCount; i++)
			{
				// With 30 items, slots 0 to 29 hold items and slot 30 is Add. i then runs from 30
				// to 99, giving Lock slots 31 to 100, or 101 slots in all.
				var lockSlot = AddListItem<JListItem_InvenItemSlot>(InvenSlotSetting.ListItemPrefab, listItemRoot, true);
				lockSlot.SetSlotState(slotIndex++, JListItem_InvenItemSlot.eSlotState.Lock);
			}
		}

		public void ChangeInventorySlot(int slotId)
		{
			InvenSlotSetting.ListItemRoots[(int)_currentTab].GetChild(slotId);
		}
	}
}
