/*
 * Holds an avatar's stored record as plain field groups: identity, progress and current HP/MP in
 * BasicData, class, guild and crafting values in SubData, two 14-slot item arrays, and a
 * JDBData_AvatarInstanceStatus. The read-only properties forward to BasicData or SubData, so they
 * reflect whatever those group objects hold at the time of the read. JNetData_Avatar.CopyFrom
 * reads level, experience and current HP/MP from BasicData.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JDBData_Avatar : JNetData
    {
        #region CLASS

        public class NBasicData
        {
            public int AvatarKey        = 0;
            public string AvatarName;
            public int Level            = 0;
            /// <summary>
            /// Exp is 32-bit here; JNetData_Avatar.CopyFrom widens it into a long.
            /// </summary>
            public int Exp              = 0;
            public int Flag             = 0;
            public int CurrentHP        = 0;
            public int CurrentMP        = 0;
            public int LastTownMapID = 0;
        }

        public class NSubData
        {
            public eAvatarPlayerClassType AvatarClassType    = eAvatarPlayerClassType.Warrior;
            public int AvatarNumber                     = 0;
            public int Flag                             = 0;
            public short TiredRate                      = 0;
            public int LegendKey                        = 0;
            /// <summary>
            /// CharacterCustom starts null, so code reading the appearance must check it or assign
            /// it first.
            /// </summary>
            public JNetData_AvatarCustomizing CharacterCustom        = null;
            public int Artisan                          = 0;
            public int ArtisanLev                       = 0;
            public int ArtisanExp                       = 0;
            public Int64 GuildNo                        = 0;
            public bool GuildMark                       = false;
            public int GuildMemberGrade                 = 0;
            public string GuildName;
            public Byte GuildHouseGrade                 = 0;

            public Byte IsVisitGuildHouse               = 0;

        }

        public class NEquipmentData
        {
            public class C9Character_Equipment_Element_NetData
            {
                public Int32 SerialNo = 0;
                public Int32 ItemID = 0;
                public Int32 Color = 0;
            }

            /// <summary>
            /// The array is created with 14 null entries; each element must be assigned before its
            /// SerialNo, ItemID or Color can be read.
            /// </summary>
            public C9Character_Equipment_Element_NetData[] Equipments = new C9Character_Equipment_Element_NetData[14];
        }

        public class NChargeEquipmentData
        {
            public class C9Character_ChargeEquipment_Element_NetData
            {
                public Int64 SerialNo = 0;
                public Int32 ItemID = 0;
                public Int32 Color = 0;

            }

            /// <summary>
            /// Same 14-slot layout as EquipmentData but with 64-bit serial numbers; entries also
            /// start null.
            /// </summary>
            public C9Character_ChargeEquipment_Element_NetData[] Equipments = new C9Character_ChargeEquipment_Element_NetData[14];
        }

        #endregion CLASS

        public JDBData_Avatar()
        {
        }

        /// <summary>
        /// An avatar counts as in use only when SubData.AvatarNumber is nonzero, so a freshly built
        /// instance returns false.
        /// </summary>
        public bool  IsUse()			{ return AvatarNumber != 0; }
        public string AvatarName		{ get { return BasicData.AvatarName; } }
        public int    Level				{ get { return BasicData.Level; } }
        public eAvatarPlayerClassType AvatarClassType		{ get { return SubData.AvatarClassType; } }
        public int    AvatarNumber		{ get { return SubData.AvatarNumber; } }
        public int    AvatarKey			{ get { return BasicData.AvatarKey; } }

        /// <summary>
        /// Each group is allocated at construction, so the forwarding properties above do not meet
        /// a null group on a new instance.
        /// </summary>
        public NBasicData          BasicData = new NBasicData();
		public NSubData            SubData = new NSubData();
		public NEquipmentData      EquipmentData = new NEquipmentData();
		public NChargeEquipmentData SoulEquipmentData = new NChargeEquipmentData();
        public JDBData_AvatarInstanceStatus GearEquipmentData = new JDBData_AvatarInstanceStatus();
	}
}
