using System;

namespace Zensator.Game
{

    //////////////////////////////////////////////////////////////// Data Types

    public enum eDataInfoType
    {
        /// <summary>
        /// Max is 29. Values are positions, so order must match everything that indexes data tables
        /// by this enum. The trailing 10 and 20 mark those positions.
        /// </summary>
        AvatarClass = 0,
        Avatar,
        Item,
        AbnormalType,
        Abnormal,
        ItemOption,
        ItemOptionPackage,
        ItemOptionGroup,
        ItemSet,
        SpecialOption,
        /// <summary>
        /// Spelled as written; renaming a member changes its string form used anywhere it is parsed
        /// by name.
        /// </summary>
        SkillType, // 10
        Skill,
        SkillGroup,
        DropItemGroup,
        DropItemPackage,
        Field,
        QuestGroup,
        Quest,
        NpcDialog,
        SaleGroup,
        SaleProduct, // 20
        Artisan,
        Combination,
        CombinationTool,
        Legend,
        ItemConbination,
        ItemConbinationNpc,
        WeeklyRelay,
        MonsterGroup,
        Collection,
        Max,
    }

    public enum eScalingType
    {
        None,
        LengthAndHeight,
        LengthOnly,
    }


    /// <summary>
    /// Each value is a Unity layer index (0 to 31), and every eCollisionGroupMask entry shifts 1 by
    /// these values. Inserting, removing or reordering a member renumbers every later layer and
    /// silently changes every mask built from it. The project's layer settings must match these
    /// indices.
    /// </summary>
    public enum eGameObjectLayer
    {
        /// <summary>
        /// Starting at 8 leaves indices 0 to 7 to Unity's built-in layers. Each later member takes
        /// the next index.
        /// </summary>
        CCG_TERRAIN = 8,
        CCG_WALL,
        CCG_OBJECT,
        CCG_OBJECT_PICKED_UP,

        CCG_CHARACTER_PC,  // 12
        CCG_CHARACTER_MONSTER,
        CCG_CHARACTER_NO_COLLISION,
        CCG_CHARACTER_VILLAGE_PC,
        CCG_CHARACTER_VILLAGE_NPC, // 16
        CCG_CHARACTER_GMK,
        CCG_CHARACTER_BIG_MONSTER,
        CCG_CHARACTERBONE,
        CCG_CHARACTERBONE_DYNAMIC,

        CCG_RAGDOLLBONE,                // 21
        CCG_RAGDOLLBONE_DYNAMIC,        // 22
        CCG_NO_COLLISION_DYNAMIC,       // 23

        CCG_RIDEMONSTER,                // 24

        CCG_COLLISIONMONSTER,
        CCG_COLLISIONOBJECT,
        CCG_TRIGGER,
        CCG_PORTALNODE,                 // 28
        CCG_SNAP,                       // 29
        CCG_WATER,                      // 30
        CCG_NOTTHING,                   // 31
    }

    // 블록별 명확해서 추가해줌
    public enum eCollisionGroupMask
    {
        // ALL
        CCGM_ALL = -1,
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        // Raycast Detect 관련
        // 지형(평지/산/구덩이 등) + 오브젝트(월드에 배치되어 있는 건물/나무/바위 등)
        CCGM_RAY_TERRAIN = 1 << (int)eGameObjectLayer.CCG_TERRAIN, // 256
        CCGM_RAY_WALL = 1 << (int)eGameObjectLayer.CCG_WALL, // 512
        /// <summary>
        /// Mask values are Unity layer bits: 1 &lt;&lt; layer index. TERRAIN (8), WALL (9) and
        /// OBJECT (10) give 256 + 512 + 1024 = 1792.
        /// </summary>
        CCGM_RAY_TERRAIN_OBJECT = 1 << (int)eGameObjectLayer.CCG_TERRAIN | 1 << (int)eGameObjectLayer.CCG_WALL | 1 << (int)eGameObjectLayer.CCG_OBJECT, // 1792 : TERRAIN, WALL, OBJECT

        // 플레이어 + 몬스터 (나중에 구분할수 있도록 다음 변수로 나누어둠)
        CCGM_RAY_CHARACTER = 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_NO_COLLISION | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER, // 50491392

        CCGM_RAY_OBJECT = 1 << (int)eGameObjectLayer.CCG_OBJECT, // 1024

        CCGM_RAY_TRIGGER = 1 << (int)eGameObjectLayer.CCG_TRIGGER, // 134217728 : TRIGGER,

        CCGM_RAY_RIDEMONSTER = 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER, // 16777216 : RIDE_MONSTER, 

        CCGM_RAY_ARROW_ALL = CCGM_RAY_TERRAIN_OBJECT | CCGM_RAY_CHARACTER, // 50493184

        CCGM_RAY_SNAP = 1 << (int)eGameObjectLayer.CCG_SNAP, // 536870912
        CCGM_RAY_SNAP_OBJECT = CCGM_RAY_OBJECT | (1 << (int)eGameObjectLayer.CCG_SNAP), // 536871936

        CCGM_RAY_ARROW_CHARACTER = CCGM_RAY_CHARACTER,

        /// <summary>
        /// Adds RIDEMONSTER (24), COLLISIONMONSTER (25) and COLLISIONOBJECT (26) to the terrain
        /// set: 1792 + 16777216 + 33554432 + 67108864 = 117442304.
        /// </summary>
        CCGM_RAY_FOOT_IK = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONOBJECT, //117442304

        /// <summary>
        /// Foot IK mask plus the GMK layer (17, 131072), giving 117573376. Floor tests also land on
        /// GMK characters, while foot IK ignores them.
        /// </summary>
        CCGM_ON_FLOOR_TEST = CCGM_RAY_FOOT_IK | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK, //117573376

        ///////////////////////////////////////////////////////////////////////////////
        // 아군 목표
        CCGM_RAY_MOUSE_MOVE = CCGM_RAY_TERRAIN | CCGM_RAY_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_NO_COLLISION | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER, // 50590976

        // Avatar의 Character Controller Shape Volume vs Collision group.
        CCGM_CHARACTER = 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_NO_COLLISION | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_CHARACTER_BIG_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTERBONE | 1 << (int)eGameObjectLayer.CCG_CHARACTERBONE_DYNAMIC | 1 << (int)eGameObjectLayer.CCG_RAGDOLLBONE | 1 << (int)eGameObjectLayer.CCG_RAGDOLLBONE_DYNAMIC | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER, // 58716160

        /// <summary>
        /// Per-kind movement masks decide what each kind of character is blocked by. Keep the pairs
        /// consistent: if A's mask contains B's layer but B's does not contain A's, only one side
        /// stops.
        /// </summary>
        CCGM_MOVE_PC = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONOBJECT, // 117651200
        /// <summary>
        /// Unlike MOVE_PC, a monster has its own layer (13) removed and VILLAGE_PC (15) added. PC
        /// has 13 and not 15. The two totals differ by 24576.
        /// </summary>
        CCGM_MOVE_MONSTER = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONOBJECT, // 117675776

        /// <summary>
        /// No character layers other than VILLAGE_NPC and GMK, so this kind walks through PCs,
        /// monsters and village PCs.
        /// </summary>
        CCGM_MOVE_NO_COLLISION = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONOBJECT, // 117638912

        CCGM_MOVE_VILLAGE_PC = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_NPC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONOBJECT, // 117647104
        /// <summary>
        /// Has no GMK, RIDEMONSTER, COLLISIONMONSTER or COLLISIONOBJECT bits, although PC and
        /// monster movement masks include them.
        /// </summary>
        CCGM_MOVE_VILLAGE_NPC = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_NO_COLLISION | 1 << (int)eGameObjectLayer.CCG_CHARACTER_VILLAGE_PC, // 63232

        /// <summary>
        /// 1792 + 4096 + 8192 + 16384 = 30464. No VILLAGE layers and no collision-object layers.
        /// </summary>
        CCGM_MOVE_GMK = CCGM_RAY_TERRAIN_OBJECT | 1 << (int)eGameObjectLayer.CCG_CHARACTER_PC | 1 << (int)eGameObjectLayer.CCG_CHARACTER_MONSTER | 1 << (int)eGameObjectLayer.CCG_CHARACTER_NO_COLLISION, // 30464

        /// <summary>
        /// Terrain only: big monsters are not stopped by walls, objects or other characters.
        /// </summary>
        CCGM_MOVE_BIG_MONSTER = CCGM_RAY_TERRAIN, // 256

        /// <summary>
        /// Layer 30 is the highest bit a shift of 1 reaches while staying positive in int. Layer 31
        /// would make the value negative.
        /// </summary>
        CCGM_RAY_WATER = 1 << (int)eGameObjectLayer.CCG_WATER,                   // 1073741824 : 

        /// <summary>
        /// 256 + 1024 + 1073741824 = 1073743104. WALL is not included.
        /// </summary>
        CCGM_RAY_WEATHER_HEIGHT = CCGM_RAY_TERRAIN | CCGM_RAY_OBJECT | CCGM_RAY_WATER, // 1073743104

        ///////////////////////////////////////////////////////////////////////////////
        CCGM_CLIENT_CAM = CCGM_RAY_TERRAIN | CCGM_RAY_OBJECT | 1 << (int)eGameObjectLayer.CCG_RIDEMONSTER | 1 << (int)eGameObjectLayer.CCG_COLLISIONOBJECT, // 83887360
        /// <summary>
        /// Same value as CCGM_RAY_TERRAIN and CCGM_MOVE_BIG_MONSTER (256). Because enum values may
        /// repeat, casting 256 back to this enum may print any of the three names.
        /// </summary>
        CCGM_CULLAABB_SHADOW = 1 << (int)eGameObjectLayer.CCG_TERRAIN, // 256
        CCGM_GIMMICK = 1 << (int)eGameObjectLayer.CCG_CHARACTER_GMK,
    }

    // Object와 Avatar간의 서로의 감지 상태에 따른 결과.
    public enum eCollisionResult
    {
        Continue = 0,   // 목표를 검출하지 못하고 계속 검출 중임.
        Attach,         // 검출된 object에 attach하고	(이펙트가 아바타에 붙을 때 사용)
        Destroy,        // 검출 되면 destroy
    }

    public enum eCollisionDetectPeriodic
    {
        None = 0,
        Once,
        Continuous,
        Delay,
    }

    /// <summary>
    /// short underlying type, so a value stored or sent as this enum takes two bytes.
    /// </summary>
    public enum eCollisionShapeType : short
    {
        None = 0,
        Ray,
        Line,
        VolumeRay,
        RectArea,
        DiscArea,
        ConeArea,
        Sphere,
        Box,
        Capsule,
        Max,
    }

    public enum eRayCollisionDetectType
    {
        /// <summary>
        /// Removed once detection fires. Use Penetration for projectiles that must pass through
        /// several targets.
        /// </summary>
        NonPenetration = 0, // efWhenDetected된 후에 제거됨.
        Penetration,        // efWhenDetected된 후에도 파괴되지 않고 계속 유지. efAfterResolution을 사용하지 않을 것.
    }
    public enum eProjectileType
    {
        Ray = 0,
        Projectile,
        Laser,
        Tracking,
    }
    public enum eProjectileShape
    {
        Disc,
        Sphere,
    }
    public enum eProjectileCollisionDetectType
    {
        TargetArrive = 0,   // 목표 지점 도달시 판정.
        CollisionVolume,    // 충돌체 검출로 판정.
    }
    public enum eProjectileCollisionResponseType
    {
        Destroy,            // 검출 되면 destroy
        Continuous,         // 다른 대상을 계속 검출
        IncludeCheck,       // 자신의 volume에 포함되면 detect, 계속 체크.
    }

    public enum eQuestCategory
    {
        Hunt = 0,           // 사냥 : 주인공이 직접 해야 하는 것.
        Collection          // 수집
    }


    public enum eQuestLargeCategory
    {
        // 출현 파라미터, 현재 시간 검사 우선.        
        TASK = 0,           // 시간 지속형.
        NORMAL,             // 바로 보여짐.
        MAIN,               // Quest 중 메인 기획에 해당하는 기본 플래그(메인목표/ 서브 목표 플레그 exist 체크)
        GROUP,              // 서브퀘스트 중 그룹 퀘스트(서브리뉴얼, 국가, 길드, 기계of all, 던젼 만난사람 인간관계, 보석의 제단 기계)
        EPIC,               // 서브퀘스트 중 개인 퀘스트(싱글개인, 보석의 제단 개인)
        PVP,
        CAMP,               // 영웅의 집단 퀘스트 시의 일반 퀘스트
        POST,
        REPEATABLE,         //반복 가능(어테나 국가, 던전 완료 6개 별도 탭)
        Max,
    }

    public enum eQuestType
    {
        Normal,
        Mission,
        Achievement,
        Tutorial,
        LearningMission,
        Max
    }

    public enum eQuizType
    {
        Normal,

        Max
    }

    public enum eLearningSubject
    {
        Math_Part0 = 0,
        Math_Part1,
        Math_Part2,
        Math_Part3,
        Math_Part4,
        Math_Part5,
        Max,
    }

    public enum eQuestState
    {
        Ready,
        Play,
        QuestClear,
        RewardComplete,
        Max
    }

    public enum eQuestCondition
    {
        DEFEAT_MONSTERS = 0,    // 괴물 물리치기(white, grey, red). 몬스터 
        GATHER_ITEMS,           // 재료 수집. 그냥 인벤에 몇개 이상 가지고 있으면 등장. collection에 포함. Avatar 자체에 수치쳌
        ESCORT_NPC,             // 국가 call to arms 
        TALK_NPC,               // NPC 대사
        USE_OBJECT,             // 기프트 오브젝트 조작. 
        USE_ITEM,               // 아이템을 인벤에서 꺼내어 사용 ui상에서. 성장 물약 바로가기.
        MISSION_COMPLETE,       // 미션 5개 달성.. 미션 건수를 세어 Avatar에다가 기록.
        WIN_PVP,
        WIN_GVG,
        Max,
    }

    public enum eQuestReward
    {
        ITEM,
        EXP,
        GOLD,
        GEM,
        SKILL_POINT,
        Max
    }

    public enum eQuestEvent
    {
        MeetNpc,
        KillNpc,
        GetItem,
        EnterField,
        ClearDungeon,
        Max
    }

    public enum eNoticeType
    {
        Normal,
        Scroll,
    }

    public enum eMailState
    {
        Sent = 0,
        Read,
    }

    public enum eMonsterPersonality_Type
    {
        Inside,
        OutSide,
        None,
    }

    public static class eMonsterElement_Type
    {
        /// <summary>
        /// Constants rather than an enum, so any int is accepted where these are used and no range
        /// check comes from the type.
        /// </summary>
        public const int None = 0;
        public const int Fire = 1;
        public const int Air = 2;
        public const int Earth = 3;
        public const int Water = 4;
    }

    public enum eLogType
    {
        None = 0,
        System,
        UserAction,
    }

    public static class eLanguage
    {
        /// <summary>
        /// Plain int constants; values outside 0 to 2 are not rejected by the type.
        /// </summary>
        public const int Korean = 0;
        public const int Chinese = 1;
        public const int English = 2;
    }

    public enum eProjectName
    {
        Default = 0,
        JOne,
        Divergent,
        DinoAdventure,
        DinoEcosystem,
        DreamFantasia,
        DreamCity,
        MetaCampus,
        MetaOffce,
    }

    public enum eKeyCommand
    {
        None,
        LM,
        RM,
        N1,
        N2,
        N3,
        Q,
        W,
        E,
        R,
        A,
        S,
        D,
        F,
        Z,
        Space,
        Max,
    }

    public enum eGameButton
    {
        /// <summary>
        /// -1 keeps "no button" outside 0..Max, so Move can sit at 0 and index arrays.
        /// </summary>
        None = -1,
        Move = 0,
        Attack,
        Skill_1,
        Skill_2,
        Skill_3,
        Skill_4,
        Syncrho_Gauge,
        Spell,
        Max,
    }

    public enum eControlMode
    {
        Smart = 0,
        Manual,
        Auto,
    }

    public enum ePlayerAimState
    {
        None = 0,
        TargetNone,
        TargetInRange,
        TargetOutRange,
    }

    public enum eCollisionVolumeType
    {
        Attack,     // 때리려고
        React,      // 맞으려고
    }
    #region -- Item Option --

    // 아이템 옵션 Element에서 사용
    public enum eElementItemOption
    {
        /// <summary>
        /// Numbering starts at 5, so Max is 20, not the member count (15). Group is given 6, the
        /// value it would get by sequence anyway.
        /// </summary>
        ABNORMALTYPE_KEY = 5,
        Group = 6,
        ABNORMAL_LEVEL,
        DESC,
        EQUIPTYPE,
        RandomType,
        HITRATE,
        KEEPTIME,
        KEEPTERM,
        VALUE1_MIN,
        VALUE1_MAX,
        VALUE2_MIN,
        VALUE2_MAX,
        VALUE3_MIN,
        VALUE3_MAX,
        Max,
    }

    // 아이템 옵션 그룹 Element에서 사용
    public enum eElementItemOptionGroup
    {
        /// <summary>
        /// Starts at 3, so Max is 5 while only two members exist.
        /// </summary>
        OPTION_PACKAGE = 3,
        DESC,
        Max,
    }

    // 아이템 옵션 패키지 Element에서 사용
    public enum eElementItemOptionPackage
    {
        /// <summary>
        /// Same layout as the option group: starts at 3 and Max is 5.
        /// </summary>
        ITEM_OPTION = 3,
        DESC,
        Max,
    }

    public enum eItemOptionRandomType
    {
        Normal = 0,
        Random,
        BlackStone,
        Max,
    }

    // 장착타입
    public enum eEquipType
    {
        Hit_Self,
        Hit_Other,
        BeHit_Self,
        BeHit_Other,
        Self_Only,
        Max,
    }

    // 대분류별 아이템 옵션 필요 개수
    public enum eLargeCategoryItemOption
    {
        Normal,
        Guild,
        Cash,
        Artisan,
        install,
        Max,
    }

    //중분류 - Equip
    public enum eMiddleCategoryEquipItem
    {
        HEAD,
        SHOULDER,
        JACKET,
        PANTS,
        GLOVE,
        FOOTWEAR,
        BELT,
        BRACELET,
        RING,
        EARRING,
        NECKLACE,
        WEAPONML2,
        WEAPONRG2,
        WEAPONMLR,
        WEAPONRGR,
        WEAPONMLL,
        WEAPONRGL,
        ARMORL,
        R_HAND,
        L_HAND,
        ONE_HAND,
        TWO_HAND,
        TWINER,
        Max,

        /// <summary>
        /// Placed after Max, so None is 24 and falls outside any array sized by Max.
        /// </summary>
        None,
    }

    // 중분류 - None
    public enum eMiddleCategoryItemOption
    {
        Equip,
        Use,
        Max,
    }

    // 중분류 - SpecialOption
    public enum eMiddleCategorySpecialOption
    {
        Experience,
        MapPass,
        Max,
    }

    // 대분류별 특수 아이템 옵션 필요 개수
    public enum eLargeCategorySpecialOption
    {
        ItemPackage,
        CashReviveCoin,
        ExtendInventory,
        ExtendStorehouse,
        InitializeSkill,
        EntryLegend,
        GiveGuildPoint,
        ExtendGuildSkillSlot,
        ExtendGuildBuffSlot,
        ExtendPrivateShopSlot,
        InitializeArtisanClass,
        IncreaseinStamina,
        MissionTicket,
        ChangeCharacterCustom,
        ContinuousEvent,
        Max,
    }

    public enum eLargeCategoryWeeklyRealy
    {
        Monster_Exp = 0,
        Monster_Gold,
        Fury_Charge,
        Abnormal,
        Max,
    }

    #endregion

    //////////////////////////////////////////////////////////////// UI Object

    public enum eIndicatorProgressType
    {
        None = 0,
        Round,
        Center,
    }

    public enum eMovementColReactType
    {
        Stop = 0,
        Slide,
    }

    public enum eMovementPassType
    {
        None = 0,
        IgnoreUnit,
        IgnoreAll,
    }

    public enum eMovementRotateType
    {
        None = 0,
        Movement,
        InvMovement,
        InputDir,
    }

    public enum eChangingFactor
    {
        Right,
        Forward,
        Up,
        Y,
        XYZ,
        ToDirection,
        ToPosition,
        ToRange,
    }

    public static class eMonsterBattlePersonality_Type
    {
        /// <summary>
        /// Plain int constants, not an enum; callers compare ints directly.
        /// </summary>
        public const int Attacker = 0;
        public const int Defenser = 1;
        public const int Assassiner = 2;
        public const int Healer = 3;
    }

    //////////////////////////////////////////////////////////////// FBT

    public enum ePaymentType
    {
        Point = 0,
        Gold,
        Diamond,
        Ruby,
        Max,
    }

    public enum ePathFindingResult
    {
        Succeed = 0,
        Fail,
        SameDestination
    }

    public enum ePhysicsMaterialType
    {
        Default = 0,
        Sand,
        Grass,
        FallenLeaf,
        Rock,
        Soil,
        Snow,
        Wood,
        Lava,
        Max
    }

    public enum eReactColliderBone
    {
        None = 0,
        Origin,
        Root,
        Spine,
        Chest,
        Neck,
        Head,
        LElbow,
        LHand,
        LLeg,
        LFoot,
        RElbow,
        RHand,
        RLeg,
        RFoot,
    }

    #region -- Item --

    // 아이템 타입
    public enum eItemLargeCategory
    {
        Equip = 0,
        InstantUse,
        DelayUse,
        SpecialUse,
        Quest,
        Install,
        Material,
        SubUse,
        Max,
        Equipment = Equip,
    }

    public static class eItemGrade
    {
        /// <summary>
        /// Only two grades are defined; higher grade numbers are not named here.
        /// </summary>
        public const int None = 0;
        public const int Normal = 1;
    }

    public static class eItemProperties
    {
        /// <summary>
        /// Plain ints; None is 0.
        /// </summary>
        public const int None = 0;
        public const int Equipment = 1;
        public const int Gold = 2;
        public const int Skin = 3;
    }

    public enum eItemConstraint
    {
        None = 0,
        Deal,
        Abandon,
        Decomposition,
        Max,
    }

    // 중분류 - Material
    public enum eItemMiddleCategory_Material
    {
        AvatarPiece,
        AvatarFood,

        GEM,

        CRAFT,
        STANDARD,
        COOK,
        ALCHEMY,
        CLOTH,
        CARPENTRY,
        BLACKSMITH,

        WEAPON_PART,
        ARMOR_PART,

        ATTRPART,

        SUP_MAGIC,
        SUP_SHOOT,

        WEAPON_BLACKSTONE,
        ARMOR_BLACKSTONE,
        BLACKSTONE_SOCKET_PUNCH,

        Max,
    }

    public enum eMaterialType
    {
        White_dust = 0,
        Blue_dust,
        Max,
    }

    public enum eMagicMaterialType
    {
        None = 0,
        Stone,
        Max,
    }

    public enum eShootMaterialType
    {
        None = 0,
        Bow,
        CrossBow,
        Cannon,
        Max,
        NONE = None,
    }

    // 아이템 옵션 중분류 타입
    public enum eItemMiddleCategory_InstantUse
    {
        Potion,
        Food,
        Max,
    }

    public enum eInstantItemMaterialType
    {
        Magic = 0,
        Shoot,
        Max,
    }

    // 중분류 - 세트 아이템
    public enum eItemMiddleCategory_SetItem
    {
        ARTISAN,
        COLLECTION,
        LEGACY,
        Max,
    }

    public enum eInstallItemCategory
    {
        NONE = 0,
        ARTISAN,
        COLLECTION,
        LEGACY,
        Max,
    }

    public enum eItemOverlapType
    {
        NONE,
        /// <summary>
        /// Abbreviated names are the stored identifiers; changing spelling changes their string
        /// form.
        /// </summary>
        STCK,
        CHRG,
        Max,
        ID_MAX_POSSESSION = Max + 1, // one per item key
    }

    // 장비 - 세부 카테고리
    public enum eEquipItemCategory
    {
        Normal,
        Weapon,
        Armor,
        Accessary,
        Soul,
        Gear,
        Seal,
        Max,

        /// <summary>
        /// None is Max + 1 (8). Tables sized by Max have no entry for it.
        /// </summary>
        None,
    }

    public enum eEquipWeaponCategory
    {
        /// <summary>
        /// EWC_None is 0, so the weapon kinds occupy 1 to 6 and EWC_MAX is 7.
        /// </summary>
        EWC_None = 0,
        EWC_DAGGER,
        EWC_SWORD,
        EWC_KATANA,
        EWC_BOW,
        EWC_STAFF,
        EWC_SHIELD,
        EWC_MAX,
    }

    // 장비 - 슬롯 타입
    public enum eEquipItemSlot
    {
        Head,
        Chest,
        Shoulder,
        Palm,
        Leg,
        Foot,
        RightHand,
        LeftHand,
        Ear,
        Neck,
        Waist,
        Wrist,
        RightFinger,
        LeftFinger,
        Max,

        /// <summary>
        /// Given after Max, so loops up to Max (14) never reach them. Value 14 is Max itself, so 15
        /// and 16 leave nothing in between. PS_CE_NONE is -1.
        /// </summary>
        PS_CE_SUBMAGIC = 15,
        PS_CE_SUBSHOOT = 16,
        PS_CE_NONE = -1,
    }

    public enum eItemEquipState
    {
        None = 0,
        Good,
        Normal,
        Bad,
        Broken,
    }

    public enum eItemFlag
    {
        /// <summary>
        /// Bit values meant to be OR-combined. Max follows 4 and is 5, which is itself SEALED |
        /// ENFCABLE, so it is not a flag count and must not be stored as a flag.
        /// </summary>
        SEALED = 1,
        SEIZED = 2,
        ENFCABLE = 4,
        Max,
    }

    public enum eItemMessage
    {
        /// <summary>
        /// Explicit, non-sequential values. Max follows SEAL_ARMOR_USE_LEVEL and so equals 8, which
        /// is not a count of members and is below GSOUL_EQUIP_LEVEL.
        /// </summary>
        GSOUL_EQUIP_LEVEL = 30,
        SEAL_WEAPON_USE_LEVEL = 13,
        SEAL_ARMOR_USE_LEVEL = 7,
        Max,
    }

    public enum eItemBelongType
    {
        None = 0,
        Get,
        Equip,
        Max,
    }

    public enum eInvenSlotLocation
    {
        C9IL_ITEM_INVEN = 0,
        C9IL_ITEM_INVEN_QUEST,
        C9IL_ITEM_INVEN_CASH,
        C9IL_ITEM_EQUIP,
        C9IL_ITEM_EQUIP_GEAR,
        C9IL_ITEM_EQUIP_SOUL,
        C9IL_SKILL_LIST,
        C9IL_ITEM_EXCHG_USER,
        C9IL_ITEM_EXCHG_OTHER,
        C9IL_ITEM_STORE_NORMAL,
        C9IL_ITEM_STORE_CASH,
        C9IL_ITEM_SHOP,
        C9IL_ITEM_PRIVATE_SHOP,
        C9IL_ITEM_GUILD_HOUSE_INVENTORY,
        C9IL_ITEM_GUILD_STORE_NORMAL,

        /// <summary>
        /// Last member, equal to 15; it is the count of real locations and the no-location marker
        /// at once.
        /// </summary>
        C9IL_ITEM_NONE,
        C8IL_ITEM_EXCHANGE = C9IL_ITEM_EXCHG_OTHER, // put on the other side of an exchange
        C9IL_ITEM_WAREHOUSE = C9IL_ITEM_STORE_NORMAL, // warehouse, item tab
        C10IL_EQUIP_WAREHOUSE = C9IL_ITEM_STORE_CASH, // warehouse, paid tab
    }

    public enum eInvenSlotType
    {
        Item = 0,
        Skill,
        Quest,
        Quick,

        /// <summary>
        /// None is 4 and Max is 5, so Max counts None as a slot type.
        /// </summary>
        None,
        Max
    }

    public enum eItemWarehouseTab
    {
        Main,
        Paid,
        Max,
        Item = Main,
        MAX = Max,
    }

    public enum eExchangeItemCategory
    {
        EIC_None = 0,
        EIC_Equip,
        EIC_Supply,
        EIC_Material,
        EIC_Install,
        /// <summary>
        /// EIC_None is 0, so the item categories occupy 1 to 4 and EIC_MAX is 5.
        /// </summary>
        EIC_MAX,
    }

    public enum eExchangeItemPanel
    {
        Other = 0,
        User,
        Max,
    }

    public enum eItemErrorMessage
    {
        ERROR_NOT_EQUIP_ITEM_LEVEL,
        ERROR_UNENABLE_EQUIP_ITEM,
        ERROR_NOT_EQUIP_ITEM_CLASS,

        ERROR_INCORRECT_SUBSHOOT_ITEM_USE_WEAPON,

        ERROR_INCORRECT_SUBSHOOT_ITEM_USE_SKILL,
        ERROR_NOTENOUGH_SUBSHOOT_ITEM_USE_SKILL,

        ERROR_INCORRECT_SUBMAGIC_ITEM_USE_SKILL,
        ERROR_NOTENOUGH_SUBMAGIC_ITEM_USE_SKILL,

        ERROR_NOT_ITEM_USELEVEL,
        ERROR_NOT_READY_COOLTIME_ITEM,
        ERROR_NOT_USE_ITEM_INTRUDEPLAYER,
        ERROR_NOT_USE_ITEM_MAPTYPE,
        ERROR_NOT_ENOUGH_MANA,

        /// <summary>
        /// ERROR_NO_ERROR is 12, not 0; a zeroed value reads as ERROR_NOT_EQUIP_ITEM_LEVEL, and
        /// success must be checked against this member.
        /// </summary>
        ERROR_NO_ERROR,
        ERROR_NOT_READY_COOLTIME,

        Max
    }

    public enum eItemEnchantForceType
    {
        Weapon,
        Armor,
        Max,
    }

    public enum eEnchantMode
    {
        ITEM_WEAPON,
        ITEM_ARMOR,
        ITEM_SOCKET,

        ITEM_BLACKSTONE,
        OPEN_BLACKSTONE_SLOT,

        Max,
    }

    /// <summary>
    /// 필드의 튜토리얼 관련 정보입니다.
    /// </summary>
    public enum eFieldMiddleCategoryTutorial
    {
        Village,
        Mission,
        Max,
    }

    /// <summary>
    /// 필드의 마을 관련 정보입니다.
    /// </summary>
    public enum eFieldMiddleCategoryVillage
    {
        Normal,
        Workshop,
        Max,
    }

    /// <summary>
    /// 필드의 던젼 관련 정보입니다.
    /// </summary>
    public enum eFieldMiddleCategoryMission
    {
        Normal,
        Raid,
        Hidden,
        Max,
    }

    /// <summary>
    /// 필드의 게임 모드 관련 정보입니다.
    /// </summary>
    public enum eFieldMiddleCategoryMod
    {
        PVP,
        GVG,
        Survival,
        DeathMatch,
        Aos,
        PVP_Training,
        Max,
    }

    /// <summary>
    /// 필드의 대분류 직분이 무엇인지 나타내는 값입니다.
    /// </summary>
    public enum eFieldLargeCategory
    {
        Lobby,
        Tutorial,
        Village,
        Mission,
        Mod,
        GuildHouse,
        Siege,
        BattleZone,
        ChaosGround,
        Max,
    }

    /// <summary>
    /// 필드의 보유한 난이도를 나타냅니다.
    /// </summary>
    public enum eFieldLevel
    {
        /// <summary>
        /// Max is 5, one per letter grade A to E.
        /// </summary>
        A,
        B,
        C,
        D,
        E,
        Max,
    }

    public enum eIndunLevel
    {
        /// <summary>
        /// Normal is 0; Max is 5.
        /// </summary>
        Normal = 0,
        Hard,
        Expert,
        Master,
        Hell,
        Max,
    }

    public enum eDungeonInOutType
    {
        /// <summary>
        /// Uses MAX in capitals, unlike most enums here; code looking for a member named Max will
        /// not find it.
        /// </summary>
        None = 0,
        DungeonEXIT,
        DungeonStart,
        DungeonEnd,
        MAX,
    }

    public enum eFieldOrganizerType
    {
        Room,
        Slot,
        Tile,
    }

    public enum eFieldTileSearchAreaType
    {
        InnerCircle = 0,
        OuterCircle,
        Max,
        /// <summary>
        /// Follows Max, so None is 3, above the two real areas.
        /// </summary>
        None,
    }

    /// <summary>
    /// 필드에 어뷰징 방지를 위한 상태값
    /// </summary>
    public enum eFieldGameState
    {
        /// <summary>
        /// Wait is 0, so a fresh field starts in Wait. Lock is last and is outside the normal
        /// progression.
        /// </summary>
        Wait,
        UserWaiting,
        UserLoading,
        Play,
        End,
        Lock,
        ReadyTo = Wait, // a new field waits for its users
    }

    /// <summary>
    /// 필드에 유저가 현재 어떤 상태인지 알기 위한 상태값
    /// </summary>
    public enum eFieldUserState
    {
        /// <summary>
        /// None (0) means the user has not yet connected, distinct from Disconnected.
        /// </summary>
        None,
        Connected,
        Disconnected,
        NONE = None,
    }

    public enum eSkillInfluence
    {
        None = 0,
        Benefit,
        Harm,
    }

    /// <summary>
    /// 스킬 슬롯 인덱스를 나타냅니다.
    /// </summary>
    public enum eSkillMountSlot
    {
        Attack,
        Skill_1,
        Skill_2,
        Skill_3,
        Skill_4,
        Passive,
        Max,

        /// <summary>
        /// Max (6) counts only Attack through Passive. The members from here on are 7 to 10 and sit
        /// outside slot arrays sized by Max.
        /// </summary>
        Syncrho_Gauge,
        Spell,
        Assist,
        None,
    }

    public enum eSkillTargetType
    {
        None = 0,
        Caster,
        Owner,
    }

    public enum eSkillTargetingType
    {
        None = 0,
        Target,
        Point,
    }

    public enum eSkillTargetingOrder
    {
        None = 0,
        Near,
        Far,
    }

    public enum eSkillDelayType
    {
        None = 0,
        Time,
        FTATime,
        Count,
    }

    public enum eSkillDataType
    {
        None = 0,
        Instance,
        Delay,
        CC,
        AbnormalState,
        Event,
        FrameEvent,
        Overlay,
    }

    public enum eSkillCancelTiming
    {
        None = 0,
        Front = 1,      // 스킬 시간 앞부분
        End = 2,        // 스킬 시간 끝부분
        /// <summary>
        /// All (3) equals Front | End as bits. Values 4 to 7 are plain sequence numbers, not
        /// further bits, so do not test them with masks.
        /// </summary>
        All = 3,        // 스킬 시간 앞, 뒤
        TimeFront = 4,  // 스킬 특정 시간 앞
        TimeEnd = 5,    // 스킬 특정 시간 끝
        TimeFrontEnd = 6, // 스킬 특정 시간 앞 끝
        TimeFrontEndInverse = 7, // 스킬 특정 시간 앞 끝 반전
    }

    public enum eSkillCancelType
    {
        Move = 0,
        Normal,
        Canceler,

        None
    }

    /// 스킬 Error 구간 - 가급적 App, Server와 협의 할 것. skill_result.enum과 comparison check함.
    public enum eSkillResult
    {
        /// <summary>
        /// Numeric values must stay in step with the server's list named above. Appending at the
        /// end is the only change that keeps existing codes. OK is 0, so a zeroed result reads as
        /// success.
        /// </summary>
        OK = 0,  // Err_None. Skill Final   
        // 결과가 나쁘지만 않으면 OK

        ErrorUnknown = 1,  // Err_Undefine(
        /// <summary>
        /// Continues from ErrorUnknown = 1, so this is 2 and every later code is its position after
        /// it.
        /// </summary>
        Skill_InputIsNull, // Err_InputIsNull,
        Skill_Empty, // Err_Empty,
        Skill_CoolTime, // Err_Delay,
        Skill_UseFailed, // Err_Error,
        Skill_UseFailed_CC, // Err_CC,
        /// <summary>
        /// Has no server counterpart in the trailing notes, yet its position still shifts every
        /// code after it.
        /// </summary>
        Skill_CSVLoadFailed,
        Skill_NotEnoughResource, // Err_NotEnoughRecource,
        Skill_OutOfRange, // Err_OutOfCastRange,
        Skill_ActiveFalse, // Err_ActiveFalse,
        Skill_TargetNotFound, // Err_TargetNotFound,
        SkillLevel_IsZero, // Err_SkillLevelIsZero,
        SkillSlot_OutOfIndex, // Err_SkillSlotOutOfIndex,
        SkillSlot_Empty, // Err_SkillSlotIsEmpty,

        SkillCancel_CancleeNone, // Err_CancelSkillNone,
        SkillCancel_CancleeFront, // Err_CancelSkillFront,
        SkillCancel_CancleeEnd, // Err_CancelSkillEnd,
        SkillCancel_CancleeTimeFront, // Err_CancelSkillTimeFront,
        SkillCancel_CancleeTimeEnd, // Err_CancelSkillTimeEnd,
        SkillCancel_CancleeTimeFrontEnd, // Err_CancelSkillTimeFrontEnd,
        SkillCancel_CancleeTimeFrontEndInverse, // Err_CancelSkillTimeFrontEndInverse,
        SkillCancel_CancleeTypeNotSupport, // Err_CancelSkillTypeNotSupport,
        SkillCancel_CancleeNotMove, // Err_CancelSkillNotMove,
        SkillCancel_CancleeIsNull, // Err_CancelSkillIsNull,
        SkillCancel_CancelerFailed, // Err_CancelerSkillFailed,
    }

    // 스킬의 상태를 나타냅니다.
    public enum eSkillRunningState
    {
        /// <summary>
        /// A new use request is valid only in Wait; the states then run Start, Active, CoolTime and
        /// back.
        /// </summary>
        Wait,       // (기본상태) (준비가 되고) Wait 상태시에만, 스킬 사용 요청을 할 수 있습니다.
        Start,      // 1) 준비된 정보를 가지고 시작한 최초 Frame
        Active,     // 2) 스킬을 사용 중 (Delay, AbnormalState, CC, Event 등)
        CoolTime,   // 3) 스킬을 사용 하고나서, CoolTime
    }

    /// <summary>
    ///  전투 스킬의 스킬 중첩 사용 가능 시점을 나타냅니다.
    ///  중첩 시점이 아닐 경우 스킬 선입력 버퍼에 저장 후 이벤트에 의해 발동됩니다.
    /// </summary>
    public enum eSkillCoolStartTime
    {
        Begin = 0,
        Overlay_Begin,
        Overlay_End,
        Channel_End,

        /// <summary>
        /// None is 4 and Max is 5, so Max counts None as well as the four timings.
        /// </summary>
        None,
        Max
    }
    /// <summary>
    /// 스킬 CC, Debuff별 행동 제한을 나타냅니다.<br/>
    /// 주) Control과 Movement는 StateChanger에서만, Skill 관련은 SkillManager에서만 제어합니다.
    /// </summary>
    public enum eSkillCC
    {
        /// <summary>
        /// Values are single bits, so restrictions are combined with OR and tested with AND. The
        /// type has no [Flags] attribute, so ToString on a combination prints a number.
        /// </summary>
        None = 0,
        /// <summary> 컨트롤 제어(극단적 제한 -> 행동X) </summary>
        LockControl = 1,
        LockMovement = 2,
        LockAttack = 4,
        LockSkill = 8,
    }

    /// <summary>
    /// 스킬 CC, Debuff별 키워드를 나타냅니다.
    /// </summary>
    public enum eSkillCCKeyword
    {
        None = 0,

        Stun,
        Airborne,
        Down,

        Taunt,
        Fear,
        Charm,

        Snare,
        Suppress,

        Blind,
        Invisible,
        Stealth,
        Vanish,

        Slow,
        Slow_Atk,
        Fast,
        Fast_Atk,

        ImmunCC,
        ImmunDamage,
        /// <summary>
        /// Keyword values are sequential, not bits; combine restrictions through eSkillCC instead.
        /// </summary>
        ImmunMove,
        ImmunShortRange,
        ImmunLongRange,
        ImmunGround,

        IgnoreTarget,
        Invincible,
        Freeze,

        Ignition,
        Exhaustion,

        IgnoreCollision,
        IgnoreUnit,
        IgnoreCritical,

        Immortality,

        Battle,
    }

    /// <summary> 스킬 이벤트 타입 </summary>
    public enum eSkillEvent
    {
        // 이벤트 타입: 전투, 이동(Passive Only)
        None = 0,

        OnAttack,                       // (Active: 이벤트 트리거) Caster가 대상에게 일반 공격을 적중 했을 때    (Ex. 도발)
        OnAttacked,                     // (Active: 이벤트 트리거) Receiver가 대상에게 일반 공격을 적중 했을 때   (Ex. 표식)
        OnHeal,                         // (Active: 이벤트 트리거) Caster가 대상에게 힐        했을 때    (Ex. 축복)
        OnHealed,                       // (Active: 이벤트 트리거) Receiver가 대상에게 힐      받았을 때   (Ex. 축복)
        OnKill,                         // (Active: 이벤트 트리거) Caster가 대상을 사망        시켰을 때   (Ex. 영혼 갈취: 사망 시킨 대상 탐지)
        OnDeath,                        // (Active: 이벤트 트리거) Receiver가 대상에게 사망했을 때    (Ex. 복수)
        OnAssist,
        OnChangeSkillLevel,
        OnSkillBegin,                   // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 시전                (Ex. 위압)    
        OnSkillCancel,                  // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 취소                (Ex. 침묵)    
        OnSkillActive,                  // (Active: 이벤트 트리거) Receiver가 대상에게 Skill Active    
        OnSkillEffect,                  // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 효과                (Ex. 콤보공격)
        OnSkillApply,                   // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 효과 끝            (Ex. 정화)    
        OnSkillEnd,                     // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 종료                (Ex. 재생)    
        OnAbnormalStateAdd,             // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 대상에 Debuff 적용 (Ex. 전달)    
        OnAbnormalStateRemove,          // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 대상에 Debuff 제거 (Ex. 정화)    
        OnAbnormalStateChangeStack,     // (Active: 이벤트 트리거) Receiver가 대상에게 Skill 대상에 Debuff 스택수 증감 (Ex. 전가)    
        /// <summary>
        /// Passive only, and fires once per second according to the note, unlike the event-driven
        /// members above.
        /// </summary>
        Aura,                           // (Passive: 주기(1초)적인 트리거)
    }
    /// 이벤트 발동 대상 타입
    /// Ex. caster 버프 발동, owner 대사 체크, receiver 받은 버프 해독(정화)
    public enum eSkillEventTargetType
    {
        /// <summary>
        /// Caster is 0, so an unset target type resolves to the caster.
        /// </summary>
        Caster = 0,	// Skill 시전자
        Owner,         // Skill 시전자가 발동한 NPC나 Skill 종속 객체를 소유한 실제 타겟
        Receiver,      // Skill 시전자에게 해를 입은 대상
    }

    public enum eHandType
    {
        Right = 0,
        Left,
        Max,
    }

    #endregion

    #region -- Network --

    /// <summary>
    /// 네트웍에 참여할 수 있는 어플리케이션의 종류를 나타냅니다.
    /// </summary>
    public enum eNetClientType
    {
        /// <summary>
        /// Explicit values, since these identify peers on the network and must match the other
        /// side.
        /// </summary>
        None = 0,
        Client = 1,
        AdminTool = 2,
        MainServer = 3,
        FieldServer = 4,
    }

    public enum eNetworkTokenType
    {
        Client = 0,
        Server = 1,
    }

    #endregion

    #region -- Mission, Stage --

    /// <summary>
    /// 미션 랭크 타입에 대한 이늄 입니다.
    /// Client는 이 enum 이외의 정보가 들어오면, default 값인 eMissionRankType::NONE을 출력할 수 있도록 예외 처리를 구현하시면 됩니다.
    /// </summary>
    public enum eMissionRankType
    {
        /// <summary>
        /// Explicit 0 to 5. Any other number received must be shown as NONE rather than cast
        /// blindly.
        /// </summary>
        NONE = 0,
        BAD = 1,
        NORMAL = 2,
        GOOD = 3,
        EXCELLENT = 4,
        PERFECT = 5,

        Max
    }

    /// <summary>
    /// 미션 점수 타입에 대한 이늄 입니다.
    /// 패킷이 누락되었을때(예, 구조체가 0으로 초기화되는 상태) npc 사냥으로 메시지를 전달해 주세요. (npc 사냥이 default 값이다.)
    /// </summary>
    public enum eMissionScoreType
    {
        /// <summary>
        /// Explicit values mirror the packet; Max is 10.
        /// </summary>
        NPC_KILL = 0, // 일반 npc 사냥
        PLAYER_KILL = 1, //pvp킬
        DIFF_SKILL = 2, // 직통 : 5.15배 피해
        CHAIN_KILL = 3, // 4회 : 2배 피해
        NOHIT_KILL = 4, // 순수 3.03 배 피해
        COMBO = 5,//콤보 100% 이상 200%: 콤보 피해의 25% 만큼 데미지 추가
        FLYING_COMBO = 6,// 플라잉 성공 : 30% 추가 데미지
        BACKHIT = 7, // 후방타 1.75배 피해
        BEHITTED = 8, // 본인이 맞은 점수
        BUFFSKILL = 9, // 버프의 총합...(스킬의 버프계산 참조바람...)

        Max
    }
    #endregion

    #region -- Camera --
    public enum eGameCameraMode
    {
        /// <summary>
        /// Members have no explicit values, so removing a retired mode renumbers the ones after it.
        /// </summary>
        FieldAvatar,                    // 아바타 중심 (FE도 같이 쓰는중임...)
        C9CM_CAMERA_TRACE,              // 카메라 액션.
        C9CM_CAMERA_GUILDHOUSE_EDIT,    // 하우징 오브젝트 선택 시 회전하는 카메라. 폐기.

        C9CM_CAMERA_ROTATE,             // 타이틀 화면에서 준비되는 카메라.
        QuarterViewTracking,            // 길드빌리지 모드
        QuarterViewRTS,                 // RTS 게임 형태의 카메라. (폐기)

    }
    // 보강된 세부적 카메라 모드. Fiel 형태
    public enum eGameCameraSubMode_FieldAvatar
    {
        /// <summary>
        /// Max camera sits in the middle; the three modes after it are beyond C9CCM_MaxCamera and
        /// are not counted by it.
        /// </summary>
        C9CCM_Normal = 0,           // 원답 형태
        C9CCM_Shot,
        C9CCM_RangeShot,
        C9CCM_Bone,                         // 이펙트 연출 시 Camera Bone + animation으로 할 경우 사용합니다.

        C9CCM_MaxCamera,
        C9CCM_MouseMove,            // Click point to move 카메라
        C9CCM_CheckOneAttack,       // 기본 공격 시
        C9CCM_CheckFrameAttack,     // 스킬 공격 시
    }

    #endregion

    #region  -- gameevent --

    /// <summary>
    /// 이벤트 タイプ 
    /// </summary>
    public enum eGameEventToolType
    {
        None = 0,
        Stage,
        TimeAttack,
        MultyPlay,
        LevelUp,
        PvP,
        PvPRanking,
        NormalExp,
        StoreRandomItem,
        TreasureHunter,
        ContinuousLogin,
        Max,
    }

    // 날짜 타입
    public static class eGameEventDateType
    {
        /// <summary>
        /// Hour, Day and Week are separate bits, so a date type may hold several at once. None (0)
        /// means no bit is set.
        /// </summary>
        public const int None = 0x00;
        public const int Hour = 0x01;
        public const int Day = 0x02;
        public const int Week = 0x04;
    }

    /// <summary>
    /// 유저 타이틀 조건 타입
    /// </summary>
    public enum eGameEventUserType
    {
        None = 0,
        LevelUp, // 레벨업
        Account, // 계정만들 고 
        DayReward, // 출석 보상
        Max
    }

    #endregion

    #region -- GVG Room --

    public enum eGameRoomSlotState
    {
        /// <summary>
        /// Explicit values 0 to 5, with Max written out, so the room slot state can cross the
        /// network unchanged.
        /// </summary>
        NoBody = 0, // 유저가 없음
        WaitFriend = 1, // 친구만
        All = 2, // 누구나
        Reserved = 3, // 모든 유저 외부에서 들어올 때 예약 
        Exist = 4, // 존재하는 유저가 있음.
        Max = 5,
    }
    public enum eGameRoomSlotType
    {
        /// <summary>
        /// Nobody (2) is in a different position than NoBody in eGameRoomSlotState (0). The two
        /// enums cannot be cast into each other.
        /// </summary>
        All = 0, // 누구나
        FriendOnly = 1, // 친구만
        Nobody = 2, // 아무도 못들어 온다.
        Max
    }
    // 상태 변경
    public enum eGameRoomState
    {
        /// <summary>
        /// Explicit 0 to 3 so room state survives transfer.
        /// </summary>
        WaitRoom = 0, // 대기 : 처음 게임룸 입장
        Loading = 1, // 로딩 : 게임 입장
        InGame = 2, // 인게임 : In 게임
        Result = 3, // 결과 : 결과창
        Max
    }
    public enum eGameRoomUserNetState
    {
        /// <summary>
        /// Explicit values are shared with the room protocol.
        /// </summary>
        None = 0,
        NotReady = 1,
        Ready = 2,
        Loading = 3,
        PlayWaiting = 4,
        Playing = 5,
    }
    #endregion

    #region -- Guild --

    /// <summary>
    /// 가입 방식 타입
    /// </summary>
    public enum eGuildOpenType
    {
        /// <summary>
        /// Open is 0, so a zero-initialised guild is treated as open to join.
        /// </summary>
        Open = 0,  // 가입 신청 시 즉시 가입
        Close,     // 길드장의 승인 후 가입
    }
    
    /// <summary>
    /// 길드 상태 
    /// </summary>
    public enum eGuildState
    {
        /// <summary>
        /// Normal is 0, so a default value reads as an active guild.
        /// </summary>
        Normal = 0,  // 일반
        Close,       // 마스터의 의한 폐점
        Remove,      // 해산(삭제대기)
    }
    /// <summary>
    /// 하우징 단계에 따른 상태를 나타냅니다.
    /// </summary>
    public enum eGuildHousing
    {
        None = 0,
        Exist,
        Move,
        Upgrade,
        Destory,
    }

    /// <summary>
    /// 유저의 길드 상태
    /// </summary>
    public enum eGuildUserState
    {
        /// <summary>
        /// RegisterRequest is 0, so an unset value reads as a pending request rather than as no
        /// state.
        /// </summary>
        RegisterRequest = 0,   // 길드 가입 신청
        RegisterReject,        // 길드 가입 신청 거부
        RegisterInvite,        // 길드 가입 초대
        GuildMember,           // 길드원
        DropOut,               // 길드 탈퇴
    }

    public static class eGuildSkill // 길드 보유 스킬 리스트
    {
        /// <summary>
        /// Plain int constants; zero means no guild skill.
        /// </summary>
        public const int None = 0; // 길드 스킬 없음

        public const int ExperienceIncrease = 1; // 사냥 시 경험치 증가
    }
    /// <summary>
    /// 길드내 기본 등급 정보
    /// </summary>
    public enum eGuildUserGrade
    {
        /// <summary>
        /// None is 0, so a zeroed grade means no rank; Master is the highest value.
        /// </summary>
        None = 0,   // 길드 등급 없음
        Normal,     // 길드원
        ViceMaster, // 부길드장
        Master,     // 길드장
    }
    #endregion

    #region -- ItemMall --
    /// <summary>
    /// 소비 아이템 카테고리
    /// </summary>
    public enum eInstantItemCategory
    {
        /// <summary>
        /// Explicit values starting at 1, with 0 reserved for no category.
        /// </summary>
        None = 0,
        Potion = 1,
        Food = 2,
        Encent = 3,
        EncentAttr = 4,
        SubAll = 5,
        Max
    }
    #endregion

    #region .-Encent --
    /// <summary>
    /// 인첸 타입
    /// </summary>
    public enum eItemEnchantAttrType
    {
        /// <summary>
        /// Same numbers as eMonsterElement_Type for Fire and Earth (1 and 3), but Water is 2 here
        /// and 4 there. Convert by name, not by casting the number.
        /// </summary>
        None = 0,   // 없음
        Fire = 1,   // 화
        Water = 2,  // 수
        Earth = 3,  // 지
        Sky = 4,    // 풍
        Max = 5,
    }
    #endregion
}
