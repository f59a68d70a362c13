/*
 * Shows the name and energy cost of the inventory slot in DeListItem_InvenSlot.Selected, and
 * closes itself when nothing is selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeWindow_ItemTooltip : JWindow_base
    {
        public Text ItemNameText;
        public Text ItemDescText;

        //////////////////////////////////////////////////////////////////////////////
        public override void RefreshData()
        {
            var invenSlot = DeListItem_InvenSlot.Selected;
            if (null == invenSlot) {
                CloseWindow();
                return;
            }

            ItemNameText.text = invenSlot.ItemName;
            ItemDescText.text = itemInfoToDesc(invenSlot);
        }
        //////////////////////////////////////////////////////////////////////////////
        private string itemInfoToDesc(DeListItem_InvenSlot invenSlot)
        {
            // Builds a single line: a fixed Korean label followed by DataInfo.ConsumeEnergy, so a
            // cost of 15 ends in "15".
            return "필요 에너지 : " + invenSlot.DataInfo.ConsumeEnergy.ToString();
        }
        //////////////////////////////////////////////////////////////////////////////
    }
}
