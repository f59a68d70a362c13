/*
 * Holds shared game enums and numeric limits for armor, fading, rendering, quests, inventories, UI
 * panels and enchant results. Members number up from zero unless a value is given. A member named
 * _MAX, _COUNT or _CNT equals the number of members declared before it, so it can size an array or
 * bound a loop over them. A few enums break that pattern: render types jump to 7 and 10, scene
 * update types are single bits, and enchant results put NONE at -1. C9GlobalVariable holds
 * process-wide static state that any code may read or assign.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zensator.Game
{
    /// <summary>
    /// C9AMT_None is 0, so an unset material reads as none; C9AMT_MAX is 7, one past C9AMT_Wood.
    /// </summary>
    public enum C9ArmorMaterialType
    {
        C9AMT_None,
        C9AMT_Cloth,
        C9AMT_Leather,
        C9AMT_Chain,
        C9AMT_Plate,
        C9AMT_Stone,
        C9AMT_Wood,
        C9AMT_MAX,
    };

    /// <summary>
    /// C9FADE_NONE is 2, not 0, so a default-initialized field holds C9FADE_IN rather than no fade.
    /// </summary>
    public enum C9CharacterFadingType
    {
        C9FADE_IN,
        C9FADE_OUT,
        C9FADE_NONE,
    };

    public enum C9CharacterMarkingSymbolType
    {
        C9CMST_Red,
        C9CMST_Yellow,
        C9CMST_MAX,
    };

    public enum C9CharacterRenderStage
    {
        C9CRS_VISIBLE,
        C9CRS_FADING,
        C9CRS_ALPHABLEDING,
        C9CRS_HIDE,
        /// <summary>
        /// Because it shares value 0 with C9CRS_VISIBLE, the two names cannot be told apart at run
        /// time, and ToString on 0 may return either name.
        /// </summary>
        C9CRS_NORMAL = C9CRS_VISIBLE, // settled visible stage (JAvatarRenderer.SetVisible)
    };

    public enum C9ConditionCheckType
    {
        C9CCT_And,
        C9CCT_Or,
        C9CCT_MAX,
    };

    /// <summary>
    /// C9EPS_None is 3, so a default-initialized value is C9EPS_Run, not none.
    /// </summary>
    public enum C9EventProgressState
    {
        C9EPS_Run,
        C9EPS_Successed,
        C9EPS_Failed,
        C9EPS_None,
    };

    public enum C9ExecutionRunType
    {
        C9ERT_All,
        C9ERT_RandomOne,
        /// <summary>
        /// EECT_MAX is 2, the count of the run types before it.
        /// </summary>
        EECT_MAX,
    };

    /// <summary>
    /// These are process-wide mutable statics with no initializer, so g_pSkillInfoMgr is null and
    /// C9UID is 0 until some code assigns them. Every reader sees the latest write.
    /// </summary>
    public static class C9GlobalVariable
    {
        public static JAvatarSkillController g_pSkillInfoMgr;
        public static int C9UID;
    }

    public enum C9InventoryType
    {
        C9IT_Base,
        C9IT_Cash,
        C9IT_Quest,
        C9IT_Equip,
        C9IT_MAX,
    };

    public enum C9LetterBoxFadeType
    {
        C9LBFT_Alpha,
        C9LBFT_Position,
        C9LBFT_MAX,
    };

    public enum C9MapEventRewardType
    {
        C9MERT_FirstSuccess,
        C9MERT_MAX,
    };

    public enum C9MapTimerType
    {
        C9MTT_Map,
        C9MTT_Zone,
        C9MTT_Event,
        C9MTT_LoadComplete,
        C9MTT_MAX,
    };

    public enum C9ObjectAlphaType
    {
        C9OAT_Normal,
        C9OAT_Alpha,
    };

    public enum C9ObjectEventType
    {
        COET_NONE,
        COET_SOUND,
        COET_TRIGGER,
        COET_LIGHT,
        COET_PHYSICS,
        COET_BREAKABLE,
        COET_INVISIBLE,
        COET_AMBIENTLIGHT,
        COET_SNAP,
    };

    public enum C9ObjectMovementType
    {
        C9OMT_DYNAMIC,
        C9OMT_STATIC,
        C9OMT_MAX,
    };

    public enum C9ObjectRenderType
    {
        C9ORT_Normal,
        C9ORT_Alpha,
        C9ORT_Environment,
        C9ORT_CharacterTest,
        /// <summary>
        /// Values 4 to 6 and 8 to 9 have no name. Casting such a stored number gives an unnamed
        /// value that no case over these members matches.
        /// </summary>
        C9ORT_Water = 7,
        C9ORT_Ice = 10,
    };

    /// <summary>
    /// Members are single bits (1, 2, 4), so they can be ORed: ROUT_BASICINFO | ROUT_EVENTDATA is
    /// 5. There is no [Flags] attribute, so ToString on a combination prints the number.
    /// </summary>
    public enum C9ObjectSceneUpdateType
    {
        ROUT_BASICINFO = 1 << 0,
        ROUT_MESHNAME = 1 << 1,
        ROUT_EVENTDATA = 1 << 2,
    };

    internal enum C9PhysicsMaterialType
    {
        C9PMT_Default,
        C9PMT_Sand,
        C9PMT_Grass,
        C9PMT_FallenLeaf,
        C9PMT_Rock,
        C9PMT_Soil,
        C9PMT_Snow,
        C9PMT_Wood,
        C9PMT_Lava,
        C9PMT_MAX,
    };

    /// <summary>
    /// Values run from 0 (C9QS_Receivable) to 3 (C9QS_Finish), so a default-initialized state is
    /// C9QS_Receivable.
    /// </summary>
    public enum C9QuestState
    {
        C9QS_Receivable,
        C9QS_Receive,
        C9QS_Complete,
        C9QS_Finish,
        C9QS_MAX,
    };

    public enum C9QuickSlotType
    {
        C9QST_Item,
        C9QST_Skill,
        C9QST_MAX,
    };

    public enum C9StageGamePanelType
    {
        C9SGPT_MAIN_PANEL,
        C9SGPT_CHARACTERINFO_PANEL,
        C9SGPT_MONSTER_INFO_PANEL,
        C9SGPT_MINIMAP_PANEL,
        C9SGPT_DURABILITY_PANEL,
        C9SGPT_GUARD_GAUGE_PANEL,
        C9SGPT_MAX_FURY_PANEL,
        C9SGPT_INVENTORY_PANEL,
        C9SGPT_STORE_PANEL,
        C9SGPT_SHOP_PANEL,
        C9SGPT_OPTION_PANEL,
        C9SGPT_SELECTMISSION_PANEL,
        C9SGPT_QUEST_PANEL,
        C9SGPT_DUTY_QUEST_PANEL,
        C9SGPT_LEARNSKILL_PANEL,
        C9SGPT_LEARNGUILDSKILL_PANEL,
        C9SGPT_SKILL_PANEL,
        C9SGPT_CHAR_STAT_PANEL,
        C9SGPT_GUILD_PANEL,
        C9SGPT_PARTY_OPTION_PANEL,
        C9SGPT_PROMOTION_PANEL,
        C9SGPT_NPCSCRIPT_PANEL,
        C9SGPT_SYSTEM_MENU_PANEL,
        C9SGPT_GUILD_CREATE_PANEL,
        C9SGPT_GUILD_HOUSING_PANEL,
        C9SGPT_GUILD_HOUSING_FOR_VISITOR_PANEL,
        C9SGPT_GUILD_HOUSING_INVENTORY_PANEL,
        C9SGPT_COMBINATION_PANEL,
        C9SGPT_GAME_HELP_PANEL,
        C9SGPT_GAME_MAINMENU_PANEL,
        C9SGPT_PARTY_LIST_PANEL,
        C9SGPT_PARTY_LIST_REGISTER_PANEL,
        C9SGPT_PARTY_MATCH_ICON,
        C9SGPT_POST_PANEL,
        C9SGPT_POST_CONTENT_PANEL,
        C9SGPT_CASH_ITEM_SALE_PANEL,
        C9SGPT_CASH_SOUL_BUY_PANEL,
        C9SGPT_CASH_ITEM_BUY_PANEL,
        C9SGPT_CASH_SOUL_GIFT_PANEL,
        C9SGPT_CASH_ITEM_GIFT_PANEL,
        C9SGPT_CASH_ITEM_MALL_PANEL,
        C9SGPT_PSHOP_COUNT_PANEL,
        C9SGPT_PSHOP_REGISTER_PANEL,
        C9SGPT_PSHOP_BUY_PANEL,
        C9SGPT_PSHOP_LIST_PANEL,
        C9SGPT_INTRUSION_PANEL,
        C9SGPT_GUILD_MARK_PANEL,
        C9SGPT_KEYBOARD_HELP_PANEL,
        C9SGPT_LEGEND_PANEL,
        C9SGPT_COMMUNITY_PANEL,
        C9SGPT_GAME_PARTYMENU_PANEL,
        C9SGPT_MATCH_DETAIL_RECORD,
        C9SGPT_ITEM_COMBINATION_PANEL,
        C9SGPT_WEEKLY_RELAY_PANEL,
        C9SGPT_SELECT_PCFUNC_PANEL,
        C9SGPT_ENCHANT_PANEL,
        C9SGPT_ENCHANT_GSOUL_PANEL,
        C9SGPT_EXCHANGE_PANEL,
        C9SGPT_CHANNEL_MAP_PANEL,
        /// <summary>
        /// C9SGPT_GAME_COUNT is 59, the number of panels declared before it. Panels after it
        /// continue from 60 (C9SGPT_WORLD_MAP_PANEL), so it bounds only the first group.
        /// </summary>
        C9SGPT_GAME_COUNT,
        C9SGPT_WORLD_MAP_PANEL,
        C9SGPT_MARKET_LIST_PANEL,
        C9SGPT_FIND_ITEM_PANEL,
        C9SGPT_SEL_SOUL_OPT_PANEL,
        C9SGPT_RANDOM_ITEM_PANEL,
        C9SGPT_STAGE_MAP_PANEL,
        C9SGPT_ENCHANT_RESULT_PANEL,
        C9SGPT_PROGRESS_PANEL,
        C9SGPT_MISSION_RESULT_PANEL,
        C9SGPT_LETTER_PANEL,
        C9SGPT_SELECT_NPC_PANEL,
        C9SGPT_VILLAGE_MAP_PANEL,
        C9SGPT_MOVIE_PANEL,
        C9SGPT_TUTORIAL_TOOLTIP_PANEL,
        C9SGPT_CHAT_OPTION_PANEL,
        C9SGPT_HERALD_PANEL,
        C9SGPT_DICE_ITEM_PANEL,
        C9SGPT_MISSION_SCORE_PANEL,
        C9SGPT_MATCH_RESULT_PANEL,
        C9SGPT_HOUSINGFUNC_PANEL,
        C9SGPT_SIEGE_REVIVAL_PANEL,
        C9SGPT_TEAM_VERSUS_PANEL,
        C9SGPT_TOOLTIP_SKILL_PANEL,
        C9SGPT_TOOLTIP_ITEM_PANEL,
        C9SGPT_SUB_TOOLTIP_ITEM_PANEL,
        C9SGPT_SUB_TOOLTIP_SKILL_PANEL,
        C9SGPT_SCORE,
        C9SGPT_SURVIVAL_RESULT,
        C9SGPT_SURVIVAL_POINT,
        C9SGPT_WARNING_MESSAGE_PANEL,
        C9SGPT_GUILD_STORE_PANEL,
        C9SGPT_GUILD_STORE_LOG_PANEL,
        C9SGPT_PET_MANAGE_PANEL,
        C9SGPT_NEW_SKILL_PANEL,
        /// <summary>
        /// C9SGPT_MAX is 94 and counts every member above it, C9SGPT_GAME_COUNT included, so an
        /// array sized by it also has a slot at index 59.
        /// </summary>
        C9SGPT_MAX,
    };

    internal enum C9WeaponMaterialType
    {
        C9WMT_None,
        C9WMT_LightBlade,
        C9WMT_HeavyBlade,
        C9WMT_WoodClub,
        C9WMT_MetalClub,
        C9WMT_Fist,
        C9WMT_Claw,
        C9WMT_Arrow,
        C9WMT_MAX,
    };

    public enum C9_MESSAGE_GUILD_INVENTORY_REMOVE_ITEM_TYPE
    {
        TYPE_C9_MESSAGE_REMOVE_GUILD_INVENTORY_ITEM,
    };

    public enum C9_SKILL_LIST_TYPE
    {
        C9SLT_ACTION_SKILL,
        C9SLT_COMMAND_SKILL,
        C9SLT_PASSIVE_SKILL,
        C9SLT_GUILD_SKILL,
        C9SLT_MAX,
    };

    /// <summary>
    /// Const values are copied into each calling assembly at compile time, so changing one here
    /// requires rebuilding every assembly that reads it.
    /// </summary>
    public static class Define_Variable
    {
        public const string C9_STRING_NONE = "--------";
        public const int PS_ITEM_OPTION_MAX_SIZE = 15;
        public const int CHAT_MAX = 80;
        public const int C9_PCNAME_MAX = 20;
        public const int C9_ATTACK_TARGET_COUNT = 12;
        /// <summary>
        /// BACKHIT (1) and FLYINGCOMBO (2) are distinct bits, so a value of 3 carries both.
        /// </summary>
        public const int C9NSSAHF_BACKHIT = 1;
        public const int C9NSSAHF_FLYINGCOMBO = 2;
        public const int intPRINT_MESSAGE_MAX = 128;
        public const int C9_MATCH_NAME_MAX = 64;
        public const int MAX_SUMMON_PRELOAD_COUNT = 10;
        public const int C9ITEMID_NONE = 0;
        public const int PS_ITEM_SOCKET_MAX_SIZE = 5;
        public const int C9_ITEM_EXCHG_VIEW_MAX = 6;
        public const int C9_ITEM_PSHOP_MAX = 10;
        public const int C9_ITEM_MALL_VIEW_MAX = 8;
        /// <summary>
        /// The main inventory starts at 24 slots with a ceiling of 120. The paid and quest pairs
        /// set default equal to max (96 and 24), leaving no room between them.
        /// </summary>
        public const int PS_ITEM_INVEN_MAIN_DEFAULT_SIZE = 24;
        public const int PS_ITEM_INVEN_MAIN_MAX_SIZE = 120;
        public const int PS_ITEM_INVEN_PAID_DEFAULT_SIZE = 96;
        public const int PS_ITEM_INVEN_PAID_MAX_SIZE = 96;
        public const int PS_ITEM_INVEN_QUEST_DEFAULT_SIZE = 24;
        public const int PS_ITEM_INVEN_QUEST_MAX_SIZE = 24;
        public const int PS_EQUIP_MAX_COUNT = 15;
        public const int PS_ITEM_MONEY_ID = 12;
        public const int PS_ITEM_DEFAULT_UID = 0;
        /// <summary>
        /// The main warehouse runs from 35 to 240, while the paid warehouse's default already
        /// equals its max of 240.
        /// </summary>
        public const int PS_WAREHOUSE_MAIN_DEFAULT_SIZE = 35;
        public const int PS_WAREHOUSE_MAIN_MAX_SIZE = 240;
        public const int PS_WAREHOUSE_PAID_DEFAULT_SIZE = 240;
        public const int PS_WAREHOUSE_PAID_MAX_SIZE = 240;
        public const int PS_QUICK_SLOT_RAW_SIZE = 1024;
        public const int PS_QUICK_SLOT_MAX_SIZE = 50;
    }

    public enum EquipMeshFileType
    {
        EquipMesh_Normal,
        EquipMesh_Village,
        EquipMesh_Attach,
        EquipMesh_MAX,
    };

    public enum FROM_ANI_TYPE
    {
        FAE_NONE,
        FAE_MOVE_Z,
        FAE_MOVE_X,
        FAE_MOVE_XZ,
        FAE_MOVE_XYZ,
        FAE_ROLL_Y,
    };

    /// <summary>
    /// EAAC_None is 0 and the five categories run from 1 to 5, so EAAC_MAX (6) sizes an array
    /// indexed directly by category, with slot 0 spare.
    /// </summary>
    public enum PSEquipAccessaryCategory
    {
        EAAC_None,
        EAAC_BELT,
        EAAC_BRACELET,
        EAAC_RING,
        EAAC_EARRING,
        EAAC_NECKLACE,
        EAAC_MAX,
    };

    public enum PSEquipArmorCategory
    {
        EAC_None,
        EAC_HEAD,
        EAC_SHOULDER,
        EAC_JACKET,
        EAC_PANTS,
        EAC_GLOVE,
        EAC_FOOTWEAR,
        EAC_MAX,
    };

    public enum PSMaterialCategory
    {
        MIC_None,
        MIC_STANDARD,
        MIC_COOK,
        MIC_ALCHEMY,
        MIC_CLOTH,
        MIC_CARPENTRY,
        MIC_BLACKSMITH,
        MIC_MAX,
    };

    /// <summary>
    /// PS_EFR_CNT (5) counts the five results before it. PS_EFR_NONE is -1, outside 0 to 4, so it
    /// must be checked before a result is used as an index.
    /// </summary>
    public enum PS_ENFCRESULT_TYPE
    {
        PS_EFR_SUCCEED,
        PS_EFR_RSCBREAK,
        PS_EFR_ENFCUNABLE,
        PS_EFR_ITEMBREAK,
        PS_EFR_ERROR,
        PS_EFR_CNT,
        PS_EFR_NONE = -1,
    };
}
