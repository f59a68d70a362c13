namespace Zensator.Game
{
    /// <summary>
    /// Weapon kind of a hand-held item: the item row's SmallCategory (JDataInfo_Item.WeaponType),
    /// Fighter when bare-handed. Anything is the action-script wildcard (branch WeaponType attribute).
    /// </summary>
    public enum eWeaponType
    {
        Anything = -1,
        Fighter = 0,
        TwoHand_Sword,
        TwoHand_Bow,
        TwoHand_Staff,
        SwordShield,
        TwoHand_Blunt,
        Dual_Sword,
        TwoHand_Spear,
        TwoHand_Gauntlet,
        SICKLE,
        DAGGER,
        LArmor_Shield,
        TwoHandNear,
        TwoHand_Claw,
        TwoHand_Knuckle,
        TwoHand_Cannon,
    }
}
