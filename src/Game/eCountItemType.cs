namespace Zensator.Game
{
    /// <summary>
    /// How an item counts in the inventory: its OverlapType (1 stacks).
    /// </summary>
    public enum eCountItemType
    {
        C9CIT_CAN = 1,
    }
}
