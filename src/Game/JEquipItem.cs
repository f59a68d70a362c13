/*
 * Declares an equipment item type, derived from JItem, that adds only a public parameterless
 * constructor.
 */
namespace Zensator.Game
{
    public class JEquipItem : JItem
    {
        public JEquipItem() { }
    }
}
