/*
 * Exposes an item as a game pawn: ItemID is the pawn's GamePawnID, and Name and DataInfo read
 * through NetItem, which must be set.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_FieldItem : JNetData_GamePawn
    {
        public JNetData_Item NetItem;

        public long ItemID
        {
            get { return GamePawnID; }
            set { GamePawnID = value; }
        }

        public override string Name => NetItem.Name;
        
        public JDataInfo_Item DataInfo => NetItem.DataInfo;
    }
}
