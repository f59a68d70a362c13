using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_QuickSlot : JNetData_InvenSlotElement
    {
        public override eInvenSlotType SlotType => eInvenSlotType.Quick;

        /// <summary>
        /// Not serialized, so it must be relinked after loading; both members below throw while it
        /// is null.
        /// </summary>
        [NonSerialized] public JNetData_InvenSlotElement SlotElement = null;
        public int QuickSlotIndex;

        public eInvenSlotType SlotElementType => SlotElement.SlotType;

        public long SlotElementID => SlotElement.Guid;
    }
}
