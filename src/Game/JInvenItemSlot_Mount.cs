/*
 * Declares an empty slot type deriving from JInvenItemSlot_base, adding no members.
 */
namespace Zensator.Game
{
    public class JInvenItemSlot_Mount : JInvenItemSlot_base
    {
    }
}
