/*
 * Equipment slot in the list UI that shows an item's icon and, when asked, equips or unequips that
 * item through the client item inventory. SetData first lets the base store the element, then
 * reads it back through NetData as an item and switches between the empty and filled state roots.
 * Dragging and pointer presses both turn off mouse input on the avatar controller. A double click
 * clears a filled slot by passing null with the equip flag set, which runs the unequip path for
 * this slot's EquipItemType.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
	public class JListItem_EquipItemSlot : JListItem_InvenSlot, IPointerDownHandler
	{
		public enum eSlotState
		{
			Normal = 0,
			OnItem = 1,
			Selected = 2,
			Max,
		}

		public enum eItemOption
		{
			Reinforcement = 0,
			NotWearable = 1,
			IncreasePower = 2,
			Max,
		}

		public enum eBorderColor
		{
			Normal = 0,
			Green,
			Blue,
			Red,
			Orenge,
			Yellow,
			Max
		}

		public eEquipItemSlot	EquipItemType;
		/// <summary>
		/// Index 0 is the empty look and index 1 the filled look; SetData and StartDrag toggle only
		/// these two.
		/// </summary>
		public GameObject[]		SlotStateRoots = new GameObject[3];
		public Image		ImageItemIcon;
		public GameObject[]		ItemBorderRoots = new GameObject[6];
		public GameObject[]		ItemOptions = new GameObject[3];
		public bool			CostumeSlot = false;		// Costume Item들이 주어지는 슬롯

		protected int			_slotIndex;


		public JNetData_Item		NetData
		{
			get
			{
				return _netdata_value as JNetData_Item;
			}
		}

		//----------------------------------- override -----------------------------------
		internal override async void SetData(JNetData_InvenSlotElement netdata, bool equipItem)
		{
			base.SetData(netdata, equipItem);

			var netItem = NetData;
			if (null != netItem && null != netItem.DataInfo)
			{
				SlotStateRoots[0].SetActive(false);
				SlotStateRoots[1].SetActive(true);

				ImageItemIcon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
			}
			else
			{
				SlotStateRoots[0].SetActive(true);
				SlotStateRoots[1].SetActive(false);

				ImageItemIcon.sprite = null;
			}

			// With equipItem true, a valid item is equipped into its own EquipItemSlot and both
			// windows are refreshed; a null or info-less item unequips by EquipItemType instead.
			if (equipItem)
			{
				// 선택된 아이템 있다.
				if (null != netItem && null != netItem.DataInfo)
				{
					await JGameInstance.ClientInstance.MyItemInventory.EquipItemAsync(NetData.EquipItemSlot, NetData, true, true);

					JWindow_EquipInventory.Instance.RefreshEquipItemSlots();
					JWindow_Inventory.Instance.RefreshInventorySlots();
				}
				else
				{
					// 선택된 아이템 없음
					await JGameInstance.ClientInstance.MyItemInventory.UnequipItemBySlotIndex(this.EquipItemType, true, true);
				}
			}
		}

		internal override bool StartDrag()
		{
			SlotStateRoots[0].SetActive(true);
			SlotStateRoots[1].SetActive(false);

			JAvatarActionScriptPCController.Instance.SetMouseProcessInput(false);

			return true;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			JAvatarActionScriptPCController.Instance.SetMouseProcessInput(false);
		}

		public void OnDoubleClick_Slot()
		{
			if (null == NetData)
			{
				return;
			}

			// Goes through SetData so that the cleared slot takes the unequip branch.
			SetData((JNetData_Item)null, true);
		}
	}
}
