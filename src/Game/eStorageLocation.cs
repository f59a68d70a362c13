namespace Zensator.Game
{
    /// <summary>
    /// Inventory storage an item sits in (JNetData_Item.SlotLocation).
    /// </summary>
    public enum eStorageLocation
    {
        ST_NORMAL_ITEM_INVEN = 0,
        ST_MATERIAL_ITEM_INVEN = 1,
    }
}
