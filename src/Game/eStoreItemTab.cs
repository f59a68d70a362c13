namespace Zensator.Game
{
    /// <summary>
    /// Tab of the NPC store (SaleProduct TabNum); MAX is the number of tabs.
    /// </summary>
    public enum eStoreItemTab
    {
        Purchase = 0,
        MAX = 8,
    }
}
