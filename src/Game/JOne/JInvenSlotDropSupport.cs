/*
 * Drop target for inventory slot drags, deciding acceptance by the kind of slot it sits on.
 * CanReceiveDrop checks in order: a quick slot accepts any data, null included; an inventory item
 * slot needs non-null Item-type data; an equip slot also needs the data to be a JNetData_Item.
 * Drop saves the slot's previous element in OriginalData before writing the new one, and the drag
 * side reads that field right after Drop to refill the source slot.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zensator.Game.JOne
{
    public class JInvenSlotDropSupport : MonoBehaviour, IDropSupport<JNetData_InvenSlotElement> 
    {
        public JNetData_InvenSlotElement OriginalData;

        //IDropSupport
        public void Drop(JNetData_InvenSlotElement data, PointerEventData eventData)
        {
            var itemUI = GetComponent<JListItem_InvenSlot>();
            // With no slot component nothing is written, and OriginalData keeps whatever an
            // earlier drop left in it.
            if ( null == itemUI )
                return;


            // This must run before SetData, which replaces NetData; reading it afterwards would
            // hand the dropped element back to the source slot.
            OriginalData = itemUI.NetData;
            itemUI.SetData(data, true);

        }

        //IDropSupport

        public bool CanReceiveDrop(JNetData_InvenSlotElement data, PointerEventData eventData)
        {

            var itemUI = GetComponent<JListItem_InvenSlot>();
        
            JListItem_QuickSlot quickUI = itemUI as JListItem_QuickSlot;
            JListItem_InvenItemSlot invenUI = itemUI as JListItem_InvenItemSlot;
            JListItem_EquipItemSlot equipUI = itemUI as JListItem_EquipItemSlot;

            if (null != quickUI)
                return true;

            if (
                null != invenUI 
                && null != data
                && data.SlotType == eInvenSlotType.Item
                )
                return true;

            if (
                null != equipUI
                && null != data
                && data.SlotType == eInvenSlotType.Item
                &&  data is JNetData_Item
                )
                return true;
 
          
            return false;
        }


        public void DropCanceled(JNetData_InvenSlotElement data, PointerEventData eventData)
        {
        }
    }
}
