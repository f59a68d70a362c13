/*
 * Shows equipped items in two slot arrays, normal and costume, each sized to one entry per
 * eEquipItemSlot value. Awake publishes the window in the static Instance. Every enable reads the
 * client's item inventory and writes the equipped item for each assigned normal slot, passing
 * false so only the display changes and the net data is not updated. FindSlot picks an array by
 * its flag and indexes it directly with the slot kind.
 */
using UnityEngine;

namespace Zensator.Game.JOne
{
    public class JWindow_EquipInventory : JWindow_base
    {
        [System.Serializable]
        public class NInvenSlotSetting
        {
            /// <summary>
            /// Indexed by (int)eEquipItemSlot, so position N holds the slot for slot kind N.
            /// </summary>
            public JListItem_EquipItemSlot[] NormalSlots = new JListItem_EquipItemSlot[(int)eEquipItemSlot.Max];
            public JListItem_EquipItemSlot[] ConstumeSlots = new JListItem_EquipItemSlot[(int)eEquipItemSlot.Max];
        }



        public static JWindow_EquipInventory Instance;

        public NInvenSlotSetting InvenSlotSetting = new NInvenSlotSetting();  
        
     
        public override void Awake()
        {
            base.Awake();
            Instance = this;

         
        }

        public void OnEnable()
        {
            RefreshEquipItemSlots();
        }

        public override void OnDisable()
        {
        }

        public void RefreshEquipItemSlots()
        {
            var invenData = JNetDataCenter.ClientInstance.NetItemInventory;
            var normalSlots = InvenSlotSetting.NormalSlots;

            foreach (var slot in InvenSlotSetting.NormalSlots)
            {
                // Entries left unassigned in the inspector are skipped.
                if (null == slot)
                    continue;

                var netItem = invenData.GetEquipItem(slot.EquipItemType);
                
                slot.SetData(netItem, false);
            }

            foreach (var costum in InvenSlotSetting.ConstumeSlots)
            {
                if (null == costum)
                    continue;

                var netItem = invenData.GetEquipItem(costum.EquipItemType);
            }
        }

        public JListItem_EquipItemSlot FindSlot(bool normalSlot, eEquipItemSlot itemType)
        {
            // No bounds check: eEquipItemSlot.Max or any larger value throws
            // IndexOutOfRangeException, and an unassigned entry comes back as null.
            return normalSlot ? InvenSlotSetting.NormalSlots[(int)itemType] : InvenSlotSetting.ConstumeSlots[(int)itemType];
        }
    }
}
