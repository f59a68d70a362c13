/*
 * Declares an empty type deriving from JObject, with no members of its own.
 */
namespace Zensator.Game
{
    public class JInvenItemSlotLine : JObject
    {
    }
}
