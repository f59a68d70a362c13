/*
 * Declares a weapon as a JEquipItem that adds only a public parameterless constructor.
 */
namespace Zensator.Game
{
    public class JWeapon : JEquipItem
    {
        public JWeapon() { }
    }
}
