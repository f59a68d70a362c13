namespace Zensator.Game
{
    /// <summary>
    /// Sub equipment slots of stack items (the values of eEquipItemSlot's PS_CE_SUB* slots).
    /// </summary>
    public enum eSubItemSlot
    {
        PS_CE_SUBMAGIC = 15,
        PS_CE_SUBSHOOT = 16,
    }
}
