/*
 * Describes one field instance with its group, server, room and channel ids, plus its density
 * level and game state. Guid maps to FieldID and FieldName to the inherited Name, so each pair
 * shares a single stored value.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Field : JNetData_Scene
    {
        public long FieldID         = 0;
        public long FieldGroupID    = 0;
        public long ServerInfoID    = 0;
        public long Room_ID         = 0;
        public int  ChannelId       = 0;

        public eUnitDensityInField	        Channel_State	 = eUnitDensityInField.Low;
        public eFieldGameState              GameState        = eFieldGameState.ReadyTo;


        public override long Guid
        {
            get => FieldID;
            set => FieldID = value;
        }

        public string FieldName
        {
            get => Name;
            set => Name = value;
        }
        public string MapName           = "";
    }
}
