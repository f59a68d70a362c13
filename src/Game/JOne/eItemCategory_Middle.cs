namespace Zensator.Game.JOne
{
    /// <summary>
    /// Middle category of an item row (JDataInfo_Item.MiddleCategory) as JOne names it; the values
    /// are those of eMiddleCategoryEquipItem.
    /// </summary>
    public enum eItemCategory_Middle
    {
        EquipWeapon_1H = eMiddleCategoryEquipItem.ONE_HAND,
    }
}
