using System;
using Newtonsoft.Json;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_QuickSlot : JNetData_InvenSlotElement
    {
        public override eInvenSlotType SlotType => eInvenSlotType.Quick;

        /// <summary>
        /// Written with its own type (a skill or an item), so a slot comes back holding it; both
        /// members below throw while it is null.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)] public JNetData_InvenSlotElement SlotElement = null;
        public int QuickSlotIndex;

        public eInvenSlotType SlotElementType => SlotElement.SlotType;

        public long SlotElementID => SlotElement.Guid;
    }
}
