/*
 * Declares the game client's shared constants: packet ID ranges, character data operations,
 * physics query bits, AI and action-chart choices, abnormal-state kinds, log categories, one
 * camera settings struct and a table of branch condition bits. Nothing here runs. The numbers are
 * what a stored or compared value carries. Most enums number implicitly from 0, so inserting or
 * reordering a member shifts every later value. Several end in a Max, COUNT or CNT member equal to
 * the number of members before it, and a few declare aliases that share a value with an earlier
 * member.
 */
namespace Zensator.Game
{
    /// <summary>
    /// Auth packet IDs start at 12000 and count up by one, so PS_Certify_Req_TYPE is 12001 and
    /// EV_PDAT_CHSV_ETX is 12008. The STX and ETX members bracket the range, and a member inserted
    /// between them moves ETX and every later member up by one.
    /// </summary>
    public enum PS_PACKETID_AUTH
    {
        EV_PDAT_CHSV_STX = 12000,
        PS_Certify_Req_TYPE,
        PS_Certify_Ack_TYPE,
        PS_Certify_Nak_TYPE,
        EV_PDAT_HANRTAWORK_Ack,
        PS_ServerList_Req_TYPE,
        PS_ServerList_Ack_TYPE,
        PS_Force_Logout_Ack_TYPE,
        EV_PDAT_CHSV_ETX,
    }
    
    /// <summary>
    /// Common packet IDs start at 0. PS_InitCipher_Ack_TYPE is pinned to 4, which leaves 3 without
    /// a name. The members after it continue from there, so EV_PDAT_SVBS_ETX is 5 and
    /// PS_Accept_Ack_TYPE is 6.
    /// </summary>
    public enum PS_PACKETID_COMMON
    {
        EV_PDAT_SVBS_STX,
        PS_Packet_Nak_TYPE,
        PS_Packet_WorldServer_Nak_TYPE,
        PS_InitCipher_Ack_TYPE = 4,
        EV_PDAT_SVBS_ETX,
        PS_Accept_Ack_TYPE,
    }
    
    /// <summary>
    /// Numbered 0 to 13 in declaration order, so RCDE_ALLUNLOAD is 9 and RCDE_CHANGEPHYSTYPE_NAME
    /// is 13; reordering changes what each stored number means.
    /// </summary>
    public enum RCharacterDataExecute
    {
        RCDE_LOADBONE,
        RCDE_LOADPHYSICS,
        RCDE_UNLOADBONE,
        RCDE_LOADPART,
        RCDE_UNLOADPART,
        RCDE_CHANGEPART,
        RCDE_UNLOADPARTSLOT,
        RCDE_LOADANIMATION,
        RCDE_UNLOADANIMATION,
        RCDE_ALLUNLOAD,
        RCDE_PRELOADEFFECT,
        RCDE_ITEMEFFECT,
        RCDE_RESETPHYSTYPE,
        RCDE_CHANGEPHYSTYPE_NAME,
    }
    
    /// <summary>
    /// RCSG_COUNT is pinned to 9, the number of groups before it (RCSG_HAND 0 through RCSG_CLOTHES
    /// 8), so it can size an array indexed by group. A group added after RCSG_CLOTHES without
    /// raising the 9 would take the value 9 and equal RCSG_COUNT.
    /// </summary>
    public enum RCharacterScaleGroup
    {
        RCSG_HAND,
        RCSG_FOOT,
        RCSG_LEG,
        RCSG_ARM,
        RCSG_BREAST,
        RCSG_WAIST,
        RCSG_SHOULDER,
        RCSG_HEAD,
        RCSG_CLOTHES,
        RCSG_COUNT = 9,
    }
    
    /// <summary>
    /// IC_MAX is 6, one past IC_Bottom_Right_B, and equals the number of color slots before it.
    /// </summary>
    public enum RMeshPack_ItemColor
    {
        IC_Top_Right_G,
        IC_Top_Right_B,
        IC_Bottom_Left_G,
        IC_Bottom_Left_B,
        IC_Bottom_Right_G,
        IC_Bottom_Right_B,
        IC_MAX,
    }
    
    /// <summary>
    /// NUM_CHAR_MORPH is pinned to 2, matching the two targets numbered 0 and 1.
    /// </summary>
    public enum RMeshPack_Morph
    {
        MORPHTARGET0,
        MORPHTARGET1,
        NUM_CHAR_MORPH = 2,
    }
    
    /// <summary>
    /// ROCT_NONE is 0, so a zero-initialized field of this type reads as ROCT_NONE.
    /// </summary>
    public enum RObjectCollisionType
    {
        ROCT_NONE,
        ROCT_OBB,
        ROCT_POLYGON,
    }
    
    /// <summary>
    /// RPT_CNT is 2, the number of portal kinds before it.
    /// </summary>
    public enum RPortalType
    {
        RPT_EXIT,
        RPT_ENTRANCE,
        RPT_CNT,
    }
    
    /// <summary>
    /// Each member is a single bit, so several can be ORed into one mask. NX_RAYCAST_IMPACT has no
    /// explicit value and takes 2 from following 1. With no [Flags] attribute, ToString on a
    /// combination such as NX_RAYCAST_SHAPE | NX_RAYCAST_NORMAL (5) prints the number rather than
    /// member names.
    /// </summary>
    public enum RaycastBit
    {
        NX_RAYCAST_SHAPE = 1,
        NX_RAYCAST_IMPACT,
        NX_RAYCAST_NORMAL = 4,
        NX_RAYCAST_FACE_INDEX = 8,
        NX_RAYCAST_DISTANCE = 16,
        NX_RAYCAST_UV = 32,
        NX_RAYCAST_FACE_NORMAL = 64,
        NX_RAYCAST_MATERIAL = 128,
    }
    
    /// <summary>
    /// Single-bit options meant to be ORed, so NX_SF_STATICS | NX_SF_DYNAMICS is 3. No member uses
    /// 16, so the two debug bits are 32 and 64.
    /// </summary>
    public enum SweepFlags
    {
        NX_SF_STATICS = 1,
        NX_SF_DYNAMICS = 2,
        NX_SF_ASYNC = 4,
        NX_SF_ALL_HITS = 8,
        NX_SF_DEBUG_SM = 32,
        NX_SF_DEBUG_ET = 64,
    }
    
    /// <summary>
    /// [System.Serializable] lets serializers that honor the attribute store these public floats.
    /// The struct itself does not keep _pitch between _min_pitch and _max_pitch, or _distance
    /// between its limits.
    /// </summary>
    [System.Serializable]
    public struct ThirdViewSetting
    {
        public float _yaw;
        public float _pitch;
        public float _min_pitch;
        public float _max_pitch;
        public float _distance;
        public float _min_distance;
        public float _max_distance;
        public float _offset_y;
    }
    
    /// <summary>
    /// UBT_MAX is 6, the number of bone slots before it.
    /// </summary>
    public enum UpdateBoneType
    {
        UBT_BOW0,
        UBT_BOW1,
        UBT_BOWHAND,
        UBT_CENTER,
        UBT_HEAD,
        UBT_RIGHT_HAND,
        UBT_MAX,
    }
    
    /// <summary>
    /// None is the last member (5), so a zero-initialized value is Constant, not None.
    /// </summary>
    public enum eAIActionArea
    {
        Constant,
        Morethan,
        LessThan,
        Above,
        Below,
        None,
    }
    
    /// <summary>
    /// Max is 7, one past RotationOnly, and equals the number of move types before it.
    /// </summary>
    public enum eAIActionChartMoveType
    {
        Target,
        Owner,
        SpawnArea,
        MoveArea,
        Random,
        RunAway,
        RotationOnly,
        Max,
    }
    
    /// <summary>
    /// Max is 6, and LookAt, declared after it, takes 7. A loop or range check bounded by Max
    /// therefore excludes LookAt.
    /// </summary>
    public enum eAIActionChartRotType
    {
        Smooth,
        Direct,
        Direct_Once,
        Direct_Continue,
        SmoothLook,
        SelfLogic,
        Max,
        LookAt, // turning is left to the chart (no per-frame rotation)
    }
    
    /// <summary>
    /// None is 0, so a default value of this type is None; Defence, the last member, is 18.
    /// </summary>
    public enum eAIActionChartType
    {
        None,
        Wait,
        WaitOrder,
        Move,
        ToCelling,
        AirMoving,
        FlyTurning,
        FlyTarget,
        LandTarget,
        Teleport,
        MoveJump,
        Evasion,
        Attack,
        AttackWaitWalk,
        Skill,
        Order,
        Threat,
        Damage,
        Defence,
    }
    
    /// <summary>
    /// None is last at 6, so a zero-initialized condition is HP_Below rather than None.
    /// </summary>
    public enum eAIActionCondition
    {
        HP_Below,
        Count_Survive,
        Has_Buff,
        Has_Debuff,
        Has_Abnormal,
        Lost_HP,
        None,
    }
    
    /// <summary>
    /// Idle is 0, so a zero-initialized plan is Idle.
    /// </summary>
    public enum eAIActionPlan
    {
        Idle,
        Patrol,
        Attack,
        AutoMove,
        Flee,
    }
    
    /// <summary>
    /// Max is 4, the number of target kinds before it, counting None at 0.
    /// </summary>
    public enum eAIActionTarget
    {
        None,
        Enemy,
        Self,
        Ally,
        Max,
    }
    
    public enum eAIRole_Type
    {
        OffenseType,
        DefenseType,
        AssassinType,
        HealerType,
    }
    
    /// <summary>
    /// None sits at 14, after fourteen search conditions numbered 0 to 13, so the default value 0
    /// is STR_High.
    /// </summary>
    public enum eAISearchCondition
    {
        STR_High,
        STR_Low,
        DEF_High,
        DEF_Low,
        MAXHP_High,
        MAXHP_Low,
        CURHP_High,
        CURHP_Low,
        HP_Lost,
        SPD_High,
        SPD_Low,
        Has_Buff,
        Has_Debuff,
        Has_Abnormal,
        None,
    }
    
    /// <summary>
    /// Values run from All at -2 to Max at 2. Debuff is pinned to 0, so a zero-initialized value
    /// reads as Debuff, and Max equals the number of non-negative kinds (Debuff and SpecialKey).
    /// </summary>
    public enum eAbnormalStateAntiType
    {
        All = -2,
        Buff = -1,
        Debuff = 0,
        SpecialKey = 1,
        Max = 2,
    }
    
    /// <summary>
    /// Effect kinds are numbered in declaration order from None at 0 to INC_EXP at 99, so Max is
    /// 100. No member after None has an explicit value, so inserting one in the middle renumbers
    /// every entry after it.
    /// </summary>
    public enum eAbnormalStateType
    {
        None,
        DEC_TOTDMGRATE,
        INC_DD,
        DEC_DD,
        INC_DDV,
        DEC_DDV,
        INC_MDV,
        DEC_MDV,
        APL_DMG,
        APL_FDD,
        APL_WDD,
        APL_EDD,
        APL_SDD,
        INC_MSP,
        DEC_MSP,
        INC_ASP,
        DEC_ASP,
        INC_STR,
        DEC_STR,
        INC_INT,
        DEC_INT,
        INC_CON,
        DEC_CON,
        INC_WIS,
        DEC_WIS,
        INC_MAXHP,
        DEC_MAXHP,
        INC_MAXMP,
        DEC_MAXMP,
        INC_RCVHP,
        DEC_RCVHP,
        INC_RCVMP,
        DEC_RCVMP,
        RCV_HP,
        RCV_MP,
        INC_FDV,
        DEC_FDV,
        INC_WDV,
        DEC_WDV,
        INC_EDV,
        DEC_EDV,
        INC_SDV,
        DEC_SDV,
        APL_POISON,
        APL_STUN,
        APL_SLEEP,
        APL_BURN,
        APL_FROZEN,
        APL_STONE,
        APL_BLEED,
        APL_CURSE,
        APL_HOLD,
        APL_DARKEN,
        RMV_ABN,
        UBL_SKILL,
        INC_COOLTIME,
        DEC_COOLTIME,
        APL_INVINCIBLE,
        APL_SUPERARMOR,
        IMN_ABN,
        APL_ELEMDMG,
        ABS_HP,
        ABS_MP,
        INC_SKILLLEV,
        CHG_AGGROCALL,
        CHG_AGGROVAL,
        CHG_TARGETRNG,
        CHG_PIERCE,
        CHG_MPSPRATE,
        CHG_CSPRATE,
        SUMMON_NPC,
        ETN_SKILLPTR,
        ETN_STR,
        ETN_INT,
        ETN_CON,
        ETN_WIS,
        NPC_DEATH,
        INC_CRI,
        INC_MD,
        DEC_MD,
        INC_GUARD,
        INC_RCV_GUARD,
        RETURN_POSITION,
        INC_FDD,
        DEC_FDD,
        INC_WDD,
        DEC_WDD,
        INC_EDD,
        DEC_EDD,
        INC_SDD,
        DEC_SDD,
        ABN_ATTACK_TARGET,
        ABN_DAMAGE_TARGET,
        ABN_ATTACK_SELF,
        ABN_DAMAGE_SELF,
        ETN_MAXHP,
        ETN_MAXMP,
        SET_MANA_SHIELD,
        SLOT_BLACKSTONE,
        INC_EXP,
        Max,
        /// <summary>
        /// NONE is an alias of None and is also 0. When two names share a value, Enum.ToString may
        /// return either one, so text output for 0 cannot be relied on to pick a name.
        /// </summary>
        NONE = None,
    }
    
    /// <summary>
    /// ActionChart is 0, so a zero-initialized execute type is ActionChart.
    /// </summary>
    public enum eActionBranchExecuteType
    {
        ActionChart,
        DropItem,
        Movement,
        UseSkill,
    }
    
    public enum eActionChartAddSpeedRate
    {
        None,
        Move,
        Attack,
    }
    
    public enum eActionChartAnimationBodyMask
    {
        Whole,
        Upper,
        Lower,
    }
    
    public enum eActionChartAnimationLoop
    {
        Clip,
        Loop,
        Once,
    }
    
    /// <summary>
    /// Animation, EndAction and Not all equal 0, Timer is 1 and None is 2. The aliases come after
    /// None, so None keeps 2, and as with any shared value, ToString for 0 may yield any of the
    /// three names.
    /// </summary>
    public enum eActionChartBranch_EndCondition
    {
        Animation,
        Timer,
        None,
        EndAction = Animation, // ends with its animation
        Not = Animation, // no end timer: ends with its animation
    }
    
    /// <summary>
    /// Immediately equals Entire at 0, Section is 1, None is 2 and FunctionParam1 is 3.
    /// </summary>
    public enum eActionChartBranch_InputTiming
    {
        Entire,
        Section,
        None,
        FunctionParam1,
        Immediately = Entire, // accepted at any frame
    }
    
    /// <summary>
    /// Default is 0 and None is 1, so a zero-initialized check is Default rather than None.
    /// </summary>
    public enum eActionChartBranch_ItemCheck
    {
        Default,
        None,
        Right,
        Left,
        TwoHand,
        Both,
        LeftBow,
        LeftCrossBow,
    }
    
    public enum eActionChartMoveDirectionType
    {
        None,
        LEFTRIGHT_TOWARD,
        LEFTRIGHT_BACK,
        LEFTRIGHT_TOWARDFIXED,
        LEFTRIGHT_BACKFIXED,
        LEFTRIGHT_ALLFIXED,
        LEFTRIGHT_TOWARD_NOROTATE,
        LEFTRIGHT_BACK_NOROTATE,
    }
    
    /// <summary>
    /// The members other than None count up from NormalMove at 0 to FromCamera at 13. None is
    /// pinned to -1, so a zero-initialized value is NormalMove, not None.
    /// </summary>
    public enum eActionChartMovementType
    {
        NormalMove,
        RootMotion,
        NormalJump,
        AimRotation,
        AimRotationMove,
        AimRange,
        Jump,
        ShortJump,
        UpRotation,
        NoneFlyRotation,
        FlyRotation,
        FlyUpRotation,
        FromAnimation,
        FromCamera,
        None = -1, // the chart moves by no movement type
    }
    
    public enum eActionChartRotationType
    {
        QuarterView,
        CharacterRotation,
        NoneRotation,
        CameraRotation,
        SlowCharacterRotation,
        FirstRotation,
        FirstSetCamera,
    }
    
    public enum eActionChartSkillUsable
    {
        None,
        Normal,
        CancelSkill,
    }
    
    public enum eActionScriptAIAttackWailWalkType
    {
        C9AIAWWT_LEFT,
        C9AIAWWT_RIGHT,
    }
    
    /// <summary>
    /// Max is 18, one past CheckBaseAttackStack, and equals the number of condition types before
    /// it.
    /// </summary>
    public enum eActionScriptAIConditionType
    {
        None,
        SearchAttackTarget,
        CheckTargetRange,
        SearchTargetAngle,
        CheckSpawnRange,
        CheckSkill,
        CheckSkillType,
        Random,
        CheckRunTimer,
        CheckSelfStates,
        CheckTargetStates,
        CheckValue,
        CheckTutorialValue,
        CheckOurStates,
        CheckOtherStates,
        CheckEventValue,
        CheckFrame,
        CheckBaseAttackStack,
        Max,
    }
    
    /// <summary>
    /// ADD is 0 and RESET is 3, in declaration order.
    /// </summary>
    public enum eActionScriptAISkillCoolTimeSetType
    {
        ADD,
        DELETE,
        DELETE_ALL,
        RESET,
    }
    
    /// <summary>
    /// MAX is 7, one past AISpeech.
    /// </summary>
    public enum eActionScriptAI_ActionExecute
    {
        None,
        RunAIAction,
        SkipExecute,
        RunTimer,
        SetValue,
        SetSkillCoolTime,
        AISpeech,
        MAX,
    }
    
    public enum eActionScriptAI_SkillType
    {
        None,
        Alert,
        Summon,
    }
    
    public enum eActionScriptArrowEndType
    {
        Normal,
        RandomTarget,
        RandomDirection,
        Direction,
    }
    
    public enum eActionScriptArrowFireType
    {
        Single,
        Shotgun,
        MultiShot,
        MultiShotV,
        ArrayShot,
        ArrayShotV,
        MultiShot_AutoTarget,
    }
    
    public enum eActionScriptArrowFlyType
    {
        Normal,
        Instant,
        Railgun,
        Guided,
        Ground,
        GroundGuided,
    }
    
    public enum eActionScriptArrowHitType
    {
        All,
        Terrain,
    }
    
    /// <summary>
    /// None is an alias of Off, both 0; Locked is 2 and Bone is 3.
    /// </summary>
    public enum eActionScriptArrowLockOnType
    {
        Off,
        Current,
        Locked,
        Bone,
        None = Off,
    }
    
    public enum eActionScriptBowLineShowType
    {
        HIDE,
        ONELINE,
        TWOLINE,
    }
    
    /// <summary>
    /// Branch condition bits are kept as long constants rather than an enum members because values
    /// from CI_WALL (2^31) upward exceed the int range. As const fields, their values are copied
    /// into each caller at compile time, so changing one requires rebuilding the code that uses it.
    /// </summary>
    public static class eActionScriptBranch
    {
        public const long CI_None = 0L;
        /// <summary>
        /// From CI_W up to DOWN_CATCH, each constant is a single power of two (CI_W 2^0, CI_A 2^3,
        /// CI_LAND 2^30). Conditions combine with | and are tested with &amp;, so CI_W | CI_SPACE
        /// is 262145.
        /// </summary>
        public const long CI_W = 1L;
        public const long CI_WW = 2L;
        public const long CI_W_UP = 4L;
        public const long CI_A = 8L;
        public const long CI_AA = 16L;
        public const long CI_A_UP = 32L;
        public const long CI_D = 64L;
        public const long CI_DD = 128L;
        public const long CI_D_UP = 256L;
        public const long CI_S = 512L;
        public const long CI_SS = 1024L;
        public const long CI_S_UP = 2048L;
        public const long CI_Q = 4096L;
        public const long CI_Q_UP = 8192L;
        public const long CI_F = 16384L;
        public const long CI_F_UP = 32768L;
        public const long CI_E = 65536L;
        public const long CI_R = 131072L;
        public const long CI_SPACE = 262144L;
        public const long CI_SPACESPACE = 524288L;
        public const long CI_SPACE_UP = 1048576L;
        public const long CI_SHIFT = 2097152L;
        public const long CI_INSERT = 4194304L;
        public const long CI_CAPSLOCK = 8388608L;
        public const long CI_TAB = 16777216L;
        public const long CI_M1 = 33554432L;
        public const long CI_M1_UP = 67108864L;
        public const long CI_M2 = 134217728L;
        public const long CI_M2_UP = 268435456L;
        public const long CI_CUSTOM = 536870912L;
        public const long CI_LAND = 1073741824L;
        /// <summary>
        /// CI_WALL is 2^31, the first bit that no longer fits in an int.
        /// </summary>
        public const long CI_WALL = 2147483648L;
        public const long CI_WATERSINK = 4294967296L;
        public const long CI_HIT = 8589934592L;
        public const long CI_DAMAGEHIT = 17179869184L;
        public const long CI_CATCH = 34359738368L;
        public const long CI_NOCATCH = 68719476736L;
        public const long CI_BIGCATCH = 137438953472L;
        public const long CI_HOOK = 274877906944L;
        /// <summary>
        /// CI_CASTING has the same value as CI_HOOK (2^38), so a mask cannot tell them apart and a
        /// bitwise test for one also matches the other.
        /// </summary>
        public const long CI_CASTING = 274877906944L;
        public const long CI_DEFHIT = 549755813888L;
        public const long CI_DEFHITKO = 1099511627776L;
        public const long CI_NEARITEM = 2199023255552L;
        public const long CI_NEARPHYSICS = 4398046511104L;
        public const long CI_ROTATIONLEFT = 8796093022208L;
        public const long CI_ROTATIONRIGHT = 17592186044416L;
        public const long CI_EVENT = 35184372088832L;
        public const long CI_ACTION = 70368744177664L;
        public const long CI_TOGGLE = 140737488355328L;
        public const long CI_PVALUE = 281474976710656L;
        public const long CI_PTIMER = 562949953421312L;
        /// <summary>
        /// ShortClimb and WallClimb lack the CI_ prefix but are ordinary bits, 2^50 and 2^51.
        /// </summary>
        public const long ShortClimb = 1125899906842624L;
        public const long WallClimb = 2251799813685248L;
        public const long CI_CHECKPVP = 4503599627370496L;
        /// <summary>
        /// DOWN_CATCH is 2^53, and CI_NUM0 repeats that exact value.
        /// </summary>
        public const long DOWN_CATCH = 9007199254740992L;
        public const long CI_NUM0 = 9007199254740992L;
        /// <summary>
        /// From here the number-key values are not single bits: each is 2^53 plus a small offset.
        /// CI_NUM0_UP is 2^53 + 1 and shares its low bit with CI_W, and CI_NUM1 is 2^53 + 8 and
        /// shares CI_A's bit, so a bitwise test against either lower bit also matches these values.
        /// </summary>
        public const long CI_NUM0_UP = 9007199254740993L;
        public const long CI_NUM0_DOWN = 9007199254740994L;
        public const long CI_NUM00 = 9007199254740996L;
        public const long CI_NUM1 = 9007199254741000L;
        public const long CI_NUM1_UP = 9007199254741008L;
        public const long CI_NUM1_DOWN = 9007199254741009L;
        public const long CI_NUM11 = 9007199254741010L;
        public const long CI_NUM2 = 9007199254741012L;
        public const long CI_NUM2_UP = 9007199254741016L;
        public const long CI_NUM2_DOWN = 9007199254741024L;
        public const long CI_NUM22 = 9007199254741025L;
        public const long CI_NUM3 = 9007199254741026L;
        public const long CI_NUM3_UP = 9007199254741028L;
        public const long CI_NUM3_DOWN = 9007199254741032L;
        public const long CI_NUM33 = 9007199254741056L;
        public const long CI_NUM4 = 9007199254741057L;
        public const long CI_NUM4_UP = 9007199254741058L;
        public const long CI_NUM4_DOWN = 9007199254741060L;
        public const long CI_NUM44 = 9007199254741064L;
        public const long CI_NUM5 = 9007199254741120L;
        public const long CI_NUM5_UP = 9007199254741121L;
        public const long CI_NUM5_DOWN = 9007199254741122L;
        public const long CI_NUM55 = 9007199254741124L;
        public const long CI_NUM6 = 9007199254741128L;
        public const long CI_NUM6_UP = 9007199254741249L;
        public const long CI_NUM6_DOWN = 9007199254741250L;
        public const long CI_NUM66 = 9007199254741252L;
        public const long CI_NUM7 = 9007199254741256L;
        public const long CI_NUM7_UP = 9007199254741264L;
        public const long CI_NUM7_DOWN = 9007199254741265L;
        public const long CI_NUM77 = 9007199254741266L;
        public const long CI_NUM8 = 9007199254741268L;
        public const long CI_NUM8_UP = 9007199254741272L;
        public const long CI_NUM8_DOWN = 9007199254741280L;
        public const long CI_NUM88 = 9007199254741281L;
        public const long CI_NUM9 = 9007199254741282L;
        public const long CI_NUM9_UP = 9007199254741284L;
        public const long CI_NUM9_DOWN = 9007199254741288L;
        public const long CI_NUM99 = 9007199254741312L;
        /// <summary>
        /// The keypad values add 2^48, the CI_PVALUE bit, to the same 2^53 base. CI_KEYPAD_NUM0 is
        /// 2^53 + 2^48, so it also contains DOWN_CATCH and CI_PVALUE as bits.
        /// </summary>
        public const long CI_KEYPAD_NUM0 = 9288674231451648L;
        public const long CI_KEYPAD_NUM0_UP = 9288674231451649L;
        public const long CI_KEYPAD_NUM0_DOWN = 9288674231451650L;
        public const long CI_KEYPAD_NUM00 = 9288674231451652L;
        public const long CI_KEYPAD_NUM1 = 9288674231451664L;
        public const long CI_KEYPAD_NUM1_UP = 9288674231451665L;
        public const long CI_KEYPAD_NUM1_DOWN = 9288674231451666L;
        public const long CI_KEYPAD_NUM11 = 9288674231451668L;
        public const long CI_KEYPAD_NUM2 = 9288674231451680L;
        public const long CI_KEYPAD_NUM2_UP = 9288674231451681L;
        public const long CI_KEYPAD_NUM2_DOWN = 9288674231451682L;
        public const long CI_KEYPAD_NUM22 = 9288674231451684L;
        public const long CI_KEYPAD_NUM3 = 9288674231451712L;
        public const long CI_KEYPAD_NUM3_UP = 9288674231451713L;
        public const long CI_KEYPAD_NUM3_DOWN = 9288674231451714L;
        public const long CI_KEYPAD_NUM33 = 9288674231451716L;
        public const long CI_KEYPAD_NUM4 = 9288674231451776L;
        public const long CI_KEYPAD_NUM4_UP = 9288674231451777L;
        public const long CI_KEYPAD_NUM4_DOWN = 9288674231451778L;
        public const long CI_KEYPAD_NUM44 = 9288674231451780L;
        public const long CI_KEYPAD_NUM5 = 9288674231451904L;
        public const long CI_KEYPAD_NUM5_UP = 9288674231451905L;
        public const long CI_KEYPAD_NUM5_DOWN = 9288674231451906L;
        public const long CI_KEYPAD_NUM55 = 9288674231451908L;
        public const long CI_KEYPAD_NUM6 = 9288674231452160L;
        public const long CI_KEYPAD_NUM6_UP = 9288674231452161L;
        public const long CI_KEYPAD_NUM6_DOWN = 9288674231452162L;
        public const long CI_KEYPAD_NUM66 = 9288674231452164L;
        public const long CI_KEYPAD_NUM7 = 9288674231452672L;
        public const long CI_KEYPAD_NUM7_UP = 9288674231452673L;
        public const long CI_KEYPAD_NUM7_DOWN = 9288674231452674L;
        public const long CI_KEYPAD_NUM77 = 9288674231452676L;
        public const long CI_KEYPAD_NUM8 = 9288674231453696L;
        public const long CI_KEYPAD_NUM8_UP = 9288674231453697L;
        public const long CI_KEYPAD_NUM8_DOWN = 9288674231453698L;
        public const long CI_KEYPAD_NUM88 = 9288674231453700L;
        public const long CI_KEYPAD_NUM9 = 9288674231455744L;
        public const long CI_KEYPAD_NUM9_UP = 9288674231455745L;
        public const long CI_KEYPAD_NUM9_DOWN = 9288674231455746L;
        public const long CI_KEYPAD_NUM99 = 9288674231455748L;
        /// <summary>
        /// FORCE_MAX_CI is 2^60 - 1, with every bit from 0 through 59 set, which covers every
        /// constant above since all of them lie below 2^60.
        /// </summary>
        public const long FORCE_MAX_CI = 1152921504606846975L;
        /// <summary>
        /// MASK_INPUT is 2^30 - 1, bits 0 through 29. It spans CI_W through CI_CUSTOM and excludes
        /// CI_LAND (2^30) and every higher condition, so (CI_A | CI_LAND) &amp; MASK_INPUT leaves
        /// 8, CI_A alone.
        /// </summary>
        public const long MASK_INPUT = 1073741823L;
    }
    
    /// <summary>
    /// Max is 2, the number of camera event kinds before it; the shake event enum below has the
    /// same layout.
    /// </summary>
    public enum eActionScriptCameraEventType
    {
        Shake,
        Fov,
        Max,
    }
    
    public enum eActionScriptControlActionType
    {
        NONE,
        WAIT,
        WAITATTACK,
        ATTACK1,
        ATTACK2,
        ATTACK3,
        RUN,
        ATTACKWALK_LEFT,
        ATTACKWALK_RIGHT,
        ATTACK_RANGE_READY,
        ATTACK_RANGE,
        DEAD,
        ROTATION_LEFT,
        ROTATION_RIGHT,
    }
    
    public enum eActionScriptEvasionDirection
    {
        FRONT,
        LEFT,
        RIGHT,
        BACK,
        FRONT_L,
        FRONT_R,
        BACK_L,
        BACK_R,
    }
    
    /// <summary>
    /// Frame events count up from CameraShake at 0 to None at 85. MAX is pinned to 86, one past
    /// None, so an event inserted before None would push None to 86, the same value as MAX, unless
    /// MAX is raised with it.
    /// </summary>
    public enum eActionScriptFrameEventType
    {
        CameraShake,
        SetClientCameraMode,
        PickItem,
        CreateObjectScene,
        DeleteObjectScene,
        PlayerValue,
        PlayerTimer,
        AttackMove,
        FrameDelay,
        SetRotation,
        BoneScale,
        SlowMotion,
        LockTargetPosition,
        SetFallSpeed,
        ChangeCollisionType,
        PickupPhysics,
        PutdownPhysics,
        ThrowPhysics,
        ChangeBonePhysShape,
        PhysAnimation,
        ObstacleEnable,
        Force,
        AttackNormal,
        AttackChanneling,
        AttackChannelingMonster,
        AttackBomb,
        AttackSingleShot,
        AttackBone,
        AttackRigidBody,
        RangeAreaAttack,
        RangeAreaDamage,
        ResetCheckTargetID,
        Decal,
        Throw,
        Summon,
        Skill,
        PushPull,
        SelfRemove,
        Visible,
        UseSkill,
        AttackHook,
        HookReturn,
        OpenChest,
        Fury,
        ProductionEquipment,
        Situation,
        GiveOrder,
        AvatarGrabSetting,
        ShortClimbingStart,
        ShortClimbingEnd,
        WallClimbingStart,
        WallClimbingEnd,
        SwordTrail,
        SwordTrailTexture,
        SwordTrailColor,
        SwordTrailScale,
        Effect,
        EffectActive,
        Weather,
        Sound,
        MeshSlotShow,
        BowStringShow,
        EffectLightIntensity,
        ColorChange_Skin,
        ColorChange_Hair,
        ColorChange_C1,
        ColorChange_C2,
        ColorChange_C3,
        ColorChange_C4,
        ColorChange_C5,
        ColorChange_C6,
        BoneLight,
        CustomBoneLight,
        MotionBlurRate,
        CenterBlur,
        LocalOffsetEffect,
        LocalOffsetEnvironmentFire,
        LocalOffsetEnvironmentIce,
        ScreenEffectBlurRate,
        ShowMouseCursor,
        CharacterAlpha,
        Outline,
        EnableCharacterShadow,
        FootstepEffect,
        GroundHitEffect,
        None,
        MAX = 86,
    }
    
    public enum eActionScriptGpuInstanceType
    {
        None,
        Bake,
        Inherent,
    }
    
    /// <summary>
    /// IEFT_MAX is 2, the number of force kinds before it.
    /// </summary>
    public enum eActionScriptItemEnchantForceType
    {
        IEFT_WEAPON,
        IEFT_ARMOR,
        IEFT_MAX,
    }
    
    public enum eActionScriptJointType
    {
        JOINT_NONE,
        JOINT_FIXED,
        JOINT_CLOTH,
        JOINT_RAGDOLL,
        JOINT_ELBOW,
        JOINT_KNEE,
        JOINT_LHIP,
        JOINT_RHIP,
        JOINT_BLADE,
    }
    
    public enum eActionScriptLocomotionType
    {
        Rpg,
        QuarterView,
    }
    
    public enum eActionScriptMonsterForceArray
    {
        LINEUP_NONE,
        LINEUP_UPPER,
        LINEUP_DOWNER,
        LINEUP_UPPERDOWNER,
        LINEUP_SIDELEFT,
        LINEUP_SIDERIGHT,
        LINEUP_SIDELEFTRIGHT,
    }
    
    public enum eActionScriptMoveApplyType
    {
        SetActionFrame,
        Entire,
    }
    
    public enum eActionScriptMoveDirection
    {
        None,
        Front,
        Left,
        Right,
        Back,
        FrontLeft,
        FrontRight,
        BackLeft,
        BackRight,
    }
    
    public enum eActionScriptSearchTargetType
    {
        Enemy,
        Player,
        Event,
        Owner,
        Other,
    }
    
    public enum eActionScriptShakeEventType
    {
        Normal,
        Fov,
        Max,
    }
    
    public enum eActionScriptStateType
    {
        Hp,
        Damage,
        Jump,
        Attack,
        Sight,
        Action,
        Catch,
        Wall,
        SummonLimit,
        OrderWait,
    }
    
    public enum eActionScriptTimeInterval
    {
        OneTime,
        Daily,
        Weekly,
        Monthly,
        Yearly,
    }
    
    /// <summary>
    /// Create is an alias of Set at 0; Toggle is 4.
    /// </summary>
    public enum eActionScriptTimerOperation
    {
        Set,
        Delete,
        Run,
        Stop,
        Toggle,
        Create = Set, // a new player timer
    }
    
    /// <summary>
    /// Max is 6, one past BiggerEqual, and equals the number of comparison kinds.
    /// </summary>
    public enum eActionScriptVariableCompare
    {
        Equal,
        NotEqual,
        LessThan,
        BiggerThan,
        LessEqual,
        BiggerEqual,
        Max,
    }
    
    public enum eActionScriptVariableOperation
    {
        Set,
        Inc,
        Dec,
    }
    
    public enum eActionScript_AI_OBJECT_TYPE
    {
        AI_OBJECT_TYPE_NOMAL,
        AI_OBJECT_TYPE_PET,
    }
    
    /// <summary>
    /// Log categories are single bits, so a filter can OR several together; NETWORK | AI is 9. ALL
    /// is -1, which in two's complement has every bit of the int set and so includes every
    /// category, including any added later.
    /// </summary>
    public enum eActionScript_LOG_ATTR
    {
        NONE = 0,
        NETWORK = 1,
        RESOURCE = 2,
        MESSAGE = 4,
        AI = 8,
        ACTION = 16,
        UI = 32,
        NETWORK2 = 64,
        NETMOVE = 128,
        SOUND = 256,
        PHYSIC = 512,
        PLAYER_ACTION = 1024,
        PLAYER_ACTION2 = 2048,
        NETMOVE2 = 4096,
        NETMOVE3 = 8192,
        GAMEGUARD = 16384,
        P2P = 32768,
        NETSYNC = 65536,
        SETAI = 131072,
        FIND_PATH = 262144,
        DIRECTX = 524288,
        ATTACK_HACK = 1048576,
        SEND_NET = 2097152,
        ALL = -1,
    }
    
    /// <summary>
    /// NONE is 0, so a zero-initialized write mode is NONE.
    /// </summary>
    public enum eActionScript_LOG_WRITE
    {
        NONE,
        FILE,
        CONSOL,
        OUTPUT,
    }
    
    public enum eActionScript_PET_ORDER_WAIT_STATE
    {
        PET_ORDER_WAIT_STATEE_NONE,
        PET_ORDER_WAIT_STATEE_PASSIVE,
        PET_ORDER_WAIT_STATE_INITIATIVE,
        PET_ORDER_WAIT_STATE_DEFENSIVE,
    }
    
    /// <summary>
    /// GBST_MAX is 2, the number of slot kinds before it; the skill slot enum below uses the same
    /// layout.
    /// </summary>
    public enum eActionScript_PS_GuildBuffSlotType
    {
        GBST_NORMAL,
        GBST_PAID,
        GBST_MAX,
    }
    
    public enum eActionScript_PS_GuildSkillSlotType
    {
        GSST_NORMAL,
        GSST_PAID,
        GSST_MAX,
    }
    
    /// <summary>
    /// SEARCH_TARGET is an alias of SINGLE at 0; TARGET_NUM is 1.
    /// </summary>
    public enum eActionScript_SEARCHTARGET_SEARCHTYPE
    {
        SINGLE,
        TARGET_NUM,
        SEARCH_TARGET = SINGLE, // search one target
    }
    
    public enum eActionScript_SILL_TARGET_TYPE
    {
        SKILL_TARGET_CURRUNT,
        SKILL_TARGET_PARENT,
        SKILL_TARGET_OTHER,
        SKILL_TARGET_OUR,
        SKILL_TARGET_MYSELF,
    }
    
    /// <summary>
    /// Ally is an alias of Alliance at 1. Environment, the last distinct value, is 9.
    /// </summary>
    public enum eActionTargetType
    {
        Enemy,
        Alliance,
        All,
        Self,
        Target,
        Any,
        Player,
        Monster,
        Neutrality,
        Environment,
        Ally = Alliance,
    }
}
