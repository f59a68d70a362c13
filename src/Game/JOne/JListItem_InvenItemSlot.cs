/*
 * Inventory grid slot that renders one item, or an empty, add or lock placeholder, and reacts to
 * drag, double click and hover. SetData lets the base keep the element, reads it back as an item
 * through NetData, fills the count and icon, and then shows the matching state root through
 * SetSlotState. A double click either uses an item that has no equipment slot or hands equipment
 * to a slot found in the equip window. Hovering opens or reuses the item info window at this
 * slot's position, and leaving the slot can close that window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
	public class JListItem_InvenItemSlot : JListItem_InvenSlot, IPointerDownHandler
	{
		public enum eSlotState
		{
			Empty = 0,
			Add = 1,
			Lock = 2,
			OnItem = 3,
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

		public GameObject[] StateRoots = new GameObject[4];	//Empty, Add, Lock, OnItem
		public Image		ImageItemIcon;
		public GameObject[]		ItemBorderRoots = new GameObject[6];
		public GameObject[]		ItemOptions = new GameObject[3];
		public Text			TextItemCount;

		protected int			_slotIndex;


		public JNetData_Item		NetData
		{
			get
			{
				return _netdata_value as JNetData_Item;
			}
		}

		//----------------------------------- override -----------------------------------
		internal override async void SetData(JNetData_InvenSlotElement netdata, bool updateNetData)
		{
			base.SetData(netdata, updateNetData);

			var netItem = NetData;
			eSlotState slot_state = eSlotState.Empty;

			//아이템 셋팅
			if (null != netItem)
			{
				// The count label shows only when the count is above one: a count of 1 hides it,
				// and a count of 5 shows "5".
				TextItemCount.gameObject.SetActive(netItem.ItemCount > 1);

				if (netItem.ItemCount > 1)
				{
					TextItemCount.text = netItem.ItemCount.ToString();
				}
				// An item without DataInfo keeps the sprite the slot already had, but it still
				// counts as OnItem.
				if (null != netItem.DataInfo)
				{
					ImageItemIcon.sprite = await JGuiHelper.LoadIconAsync(netItem.DataInfo.IconName);
				}
				slot_state = eSlotState.OnItem;
			}
			// 비운 슬롯
			else
			{
				TextItemCount.gameObject.SetActive(false);
				ImageItemIcon.sprite = null;
			}

			SetSlotState(slot_state);

			// Writes back to storage at _slotIndex, so SetSlotIndex must run first.
			// RefreshInventorySlots passes false here and sets the index afterwards.
			if(updateNetData)
			{
				JNetDataCenter.ClientInstance.NetItemInventory.SetStorageItem(0,NetData,_slotIndex);
			}
		}

		internal override bool StartDrag()
		{
			TextItemCount.gameObject.SetActive(false);
			StateRoots[0].SetActive(true);
			StateRoots[3].SetActive(false);

			// 아바타 액션 막기
			JAvatarActionScriptPCController.Instance.SetMouseProcessInput(false);

			return true;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			// 아바타 액션 막기
			JAvatarActionScriptPCController.Instance.SetMouseProcessInput(false);
		}

		internal void SetSlotIndex(int slotIndex)
		{
			_slotIndex = slotIndex;
		}

		/// <summary>
		/// Activates only the root whose index equals the state, in the order Empty, Add, Lock,
		/// OnItem. For example, OnItem (3) hides the other three roots.
		/// </summary>
		internal void SetSlotState(eSlotState slotState)
		{
			for(int i= 0; i < StateRoots.Length; i++)
			{
				StateRoots[i].SetActive(i == (int)slotState);
			}
		}

		internal void SetSlotState(int slotIndex, eSlotState slotState)
		{
			_slotIndex = slotIndex;
			SetSlotState(slotState);
		}

		public void OnDoubleClick_Slot()
		{
			var netItem = NetData;
			if (null == netItem)
			{
				return;
			}

			// Items with no equipment slot are used directly; any other item is handed on as
			// equipment.
			if (netItem.EquipItemSlot == eEquipItemSlot.PS_CE_NONE)
			{
				//필드이고 타겟몹이 있으며 필드몹이면
				var field = JGameInstance.ClientInstance.MyAvatar.CurrentField;
				// isUseOnly is true only when there is a current field with map data and
				// IsMapTypeNotAttackAction returns false.
				var isUseOnly = null != field && field.DataInfoMap != null && !field.DataInfoMap.IsMapTypeNotAttackAction();

				//사용 하자.
				if(JGameInstance.ClientInstance.MyItemInventory.TryUseItem(netItem, isUseOnly))
				{
					JLogger.WriteFormat("더블클릭으로 아이템 사용");
					return;
				}
			}
			else
			{
				//EquipInventory에 예비 슬롯 찾아서 입력하자.
                var sub_slot = JWindow_EquipInventory.Instance.FindSlot(true, netItem.EquipItemSlot);
				if (null != sub_slot)
				{
					sub_slot.SetData(netItem, true);
				}
			}
		}

		public async void OnMouse_PointerEnter()
		{
			if (NetData == null)
			{
				return;
			}

			if (null == JWindow_Inventory.Instance)
			{
				return;
			}

			// Reuses an open info window or opens a new one, then fills it and moves it to this
			// slot's position. The window closes itself in Update once the inventory window is
			// gone or inactive.
			var info_window = JWindowManager.Instance.FindWindow<JWindow_InvenItemInfo>();
			if (null == info_window)
			{
				info_window = await JWindowManager.Instance.OpenWindowAsync<JWindow_InvenItemInfo>(true);
			}

			info_window.SetData(NetData);
			info_window.gameObject.GetRectTransform().position = this.gameObject.GetRectTransform().position;
		}

		public void OnMouse_PointerExit()
		{
			if (NetData == null)
			{
				return;
			}

			if (null == JWindow_Inventory.Instance)
			{
				return;
			}

			var info_window = JWindowManager.Instance.FindWindow<JWindow_InvenItemInfo>();
			if (null != info_window)
			{
				// The info window closes only when mouseOut reports true.
				if (mouseOut())
				{
					info_window.CloseWindow();
				}
			}
		}

		private bool mouseOut()
		{
			Vector3 item_position = this.gameObject.GetRectTransform().position;
			Vector2	item_size = this.gameObject.GetRectTransform().rect.size;

			Vector3 mouse_position = Input.mousePosition;

			if (mouse_position.x <= item_position.x - item_size.x && mouse_position.x >= item_position.x + item_size.x
				&& mouse_position.y <= item_position.x - item_size.y && mouse_position.y >= item_position.x + item_size.y)
			{
				return false;
			}

			return true;
		}
	}
}
