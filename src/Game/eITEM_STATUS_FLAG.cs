using System;

namespace Zensator.Game
{
    /// <summary>
    /// Status bits of an inventory item (JNetData_Item.StatusFlag).
    /// </summary>
    [Flags]
    public enum eITEM_STATUS_FLAG
    {
        SEALED = 1 << 0,
        SIZED = 1 << 1,
        ENCHANT_ABLE = 1 << 2,
    }
}
