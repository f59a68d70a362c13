/*
 * Displays one quick slot entry. SetData wraps a plain inventory element into a quick slot record
 * for this SlotIndex, then shows or hides the icon and name. It can also write that record into
 * the client's shared quick slot array. Only consumable items show their name text, while skills
 * and other items show just the icon. StartDrag hides both visuals.
 */
namespace Zensator.Game.JOne
{
	using UnityEngine;
	using UnityEngine.UI;

	public class JListItem_QuickSlot : JListItem_InvenSlot
	{
		[System.Serializable]
		public class NSlot_CoolTime
		{
			public Text		Text;
			public Image	Image;
		}

		//
        public int		SlotIndex;
        public Image	ImageIcon;
        public Text		TextInfo;			//아이템 이름 텍스트
		public Text		TextSlotIndex;
        public NSlot_CoolTime CoolTime = new NSlot_CoolTime();

		//
		public eInvenSlotType QuickSlotType
		{
            get
            {
				// With no net data the slot type is None, which is what IsEmpty checks.
				if(NetData == null)
					return eInvenSlotType.None;
				//
				return NetData.SlotType;
            }
		}
		public bool IsEmpty => eInvenSlotType.None == QuickSlotType;


		//
		internal override async void SetData(JNetData_InvenSlotElement netSlot, bool updateNetData)
		{
			// An item or skill dropped on the slot is linked by a quick slot of this index; nothing is ignored.
			var netQuickSlot = netSlot as JNetData_QuickSlot ?? (netSlot == null ? null : new JNetData_QuickSlot { SlotElement = netSlot, QuickSlotIndex = SlotIndex });
			if(netQuickSlot == null)
				return;
			//
			base.SetData(netSlot, updateNetData);

			//
			JNetData_InvenSlotElement netSlotElement = netQuickSlot.SlotElement;
			// A record with no element clears the slot and returns before the shared array is
			// updated, even when updateNetData is true.
			if(netSlotElement == null) //비어있음
			{
				TextInfo.gameObject.SetActive(false);
				ImageIcon.gameObject.SetActive(false);

				TextInfo.text = "";
                ImageIcon.sprite = null;
				return;
            }

			//
			var sprite = await JGuiHelper.LoadIconAsync(netSlotElement.IconName);

			// A failed load (null sprite) hides the icon but leaves the previous sprite assigned.
			ImageIcon.gameObject.SetActive(sprite != null);
			if(sprite != null)
				ImageIcon.sprite = sprite;
			
			//
			if(netSlotElement.SlotType == eInvenSlotType.Item)
			{
				if(netSlotElement is JNetData_Item netItem && netItem.IsConsumableItem)
				{
					TextInfo.text = netItem.Name;
					TextInfo.gameObject.SetActive(true);
				}
				else
				{
					TextInfo.gameObject.SetActive(false);
					TextInfo.text = "";
				}
			}
			else
			{
				TextInfo.gameObject.SetActive(false);
				TextInfo.text = "";
			}

			//
			if(updateNetData)
				JNetDataCenter.ClientInstance.NetQuickSlots[netQuickSlot.QuickSlotIndex] = netQuickSlot;
		}

		internal override bool StartDrag()
		{
			TextInfo.gameObject.SetActive(false);
			ImageIcon.gameObject.SetActive(false);
            return true;
		}
	}
}
