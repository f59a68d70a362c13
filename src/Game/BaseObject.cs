/*
 * Holds game-wide settings as static members of JGameBase, including limits, prices, ports,
 * timings and inventory sizes. The chosen ProjectName drives the Is... flags and the asset path
 * prefix. Two helpers turn a world position into a tile index and a field fill ratio into a
 * density level. Statics that are not readonly can be reassigned at run time, and every reader
 * sees the new value.
 */
namespace Zensator.Game
{
    #region JEngine
    public class JGameBase : JEngineBase
    {
        /// <summary>
        /// Each flag compares against ProjectName on every read, so reassigning ProjectName
        /// switches the flags at once.
        /// </summary>
        public static bool IsDivergent { get { return ProjectName == eProjectName.Divergent; } }
        public static bool IsJOne { get { return ProjectName == eProjectName.JOne; } }
        public static bool IsDinoAdventure { get { return ProjectName == eProjectName.DinoAdventure; } }
        public static bool IsDinoEcosystem { get { return ProjectName == eProjectName.DinoEcosystem; } }
        public static bool IsDreamFantasia { get { return ProjectName == eProjectName.DreamFantasia; } }
        public static bool IsDreamCity { get { return ProjectName == eProjectName.DreamCity; } }
        public static bool IsMetaCampus { get { return ProjectName == eProjectName.MetaCampus; } }
        public static bool IsMetaOffce { get { return ProjectName == eProjectName.MetaOffce; } }

        /// <summary>
        /// Selects the project that the Is... flags and DataPathPrefix report; it is read live and
        /// never cached.
        /// </summary>
        public static eProjectName ProjectName = eProjectName.DreamFantasia;

        public static int GoldItemKey = 12;

        public static bool UsingEquipItemPrefab = true;

        public static bool SkillCheat = true;

        public static int _max_hero_level = 100;

        public static int _max_room_slot = 6;

        public static int _max_skill_slot = 10;

        public static readonly int _max_dungeon_point = 120;

        public static readonly int _dungeon_point_get_duration = 5;

        public static readonly int _guild_create_gold = 5000;

        public static readonly int _max_stage_clear_ticket = 100;

        public static readonly int _hero_dye_price = 30;

        public static readonly int _dice_instant_make_price = 100;

        public static float _max_wait_room_time = 10.0f;

        public static float _max_game_time = 10.0f;

        public static readonly uint _skill_init_price = 30;

        public static bool UsingLog_ActionChart = true;

        public static bool UsingLog_AIActionChart = true;

        public static int _language = 0;

        public static int _port_main_server = 8401;

        public static int _port_field_server = 8402;

        public static float _position_send_duration = 0.1f;

        public static bool _network_encryption = false;

        public static float TileSize = 2.0f;
        public const int _max_inventory_slots_per_line = 5;
        public const int _max_inventory_lines_per_page = 5;
        public const int _max_inventory_pages = 4;
        /// <summary>
        /// The starting inventory is one page of 5 x 5 = 25 slots, and the full inventory is four
        /// such pages, 100 slots.
        /// </summary>
        public const int InitInventorySlotCount = _max_inventory_slots_per_line * _max_inventory_lines_per_page;
        public const int MaxInventorySlot = _max_inventory_slots_per_line * _max_inventory_lines_per_page * _max_inventory_pages;
        public const int MaxQuickSlotCount = 10;

        /// <summary>
        /// Rebuilt from DataPathPrefix on every read, so DreamFantasia gives "Assets/Data/41.
        /// DreamFantasia", and GuiPath appends the prefab folder to that.
        /// </summary>
        public static string DataPath => "Assets/Data/" + DataPathPrefix;
        public static string GuiPath => DataPath + "/15. Gui/Prefabs";
        public static string DataPathPrefix
        {
            get
            {
                switch (ProjectName)
                {
                    case eProjectName.JOne: return "10. JOne";
                    case eProjectName.DinoAdventure: return "30. DinoAdventure";
                    case eProjectName.DinoEcosystem: return "31. DinoEcosystem";
                    case eProjectName.DreamFantasia: return "41. DreamFantasia";
                    case eProjectName.MetaCampus: return "51. MetaCampus";
                    // Divergent, DreamCity and MetaOffce have no case here, so for them the prefix
                    // is empty and DataPath ends in "Assets/Data/".
                    default: return "";
                }
            }
        }

        #region game helper functions
        /// <summary>
        /// Packs the tile column and row into one int as column + row * 1000, and the float-to-int
        /// casts truncate toward zero. With TileSize 2, position (5, 0, 7) gives 2 + 3 * 1000 =
        /// 3002; y is ignored.
        /// </summary>
        public static int ToTileIndex(UnityEngine.Vector3 pos3d)
        {
            return (int)(pos3d.x / TileSize) + (int)(pos3d.z / TileSize) * 1000;
        }

        /// <summary>
        /// A ratio below 0.7 is Normal, from 0.7 up to just under 1.0 is High, and 1.0 or more is
        /// Full, so exactly 0.7 gives High.
        /// </summary>
        public static eUnitDensityInField GetFieldSaturationState(float ratio)
        {
            if (ratio < 0.7)
                return eUnitDensityInField.Normal;
            else if (ratio < 1.0)
                return eUnitDensityInField.High;
            else
                return eUnitDensityInField.Full;
        }

        #endregion
    }

    /// <summary>
    /// Plain data holder for one collision shape; only its fields are declared here.
    /// </summary>
    public class JCollisionInfo
    {
        public string m_strShapeName;
        public eGameObjectLayer m_CollisionType;
        public eActionScriptJointType m_JointType;
        public float m_fDamageRate;
        public int m_nNxActorIndex;
        public int m_nActorGroupID;
    }
    #endregion
}
