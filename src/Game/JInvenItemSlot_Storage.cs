/*
 * Storage slot with a static selected slot and an index defaulting to zero.
 */
namespace Zensator.Game
{
    public class JInvenItemSlot_Storage : JInvenItemSlot_base
    {
        public static JInvenItemSlot_Storage SelectedSlot;

        public int _item_slot_index = 0;
    }
}
