namespace Zensator.Game
{
    /// <summary>
    /// CLASS is -1 so it sits outside the 0-based profession range; Max follows WOODCRAFTMAN and
    /// becomes 5, while COUNT is set to 9 by hand and does not follow the listed members.
    /// </summary>
    public enum eArtisanType
    {
        CLASS           = -1,
        CHEF            = 0,//< 요리사
        ALCHEMIST       = 1,//< 연금술사
        METALCRAFTMAN   = 2,//< 금속도공
        TEXTILECRAFTMAN = 3,//< 섬유가공
        WOODCRAFTMAN    = 4,//< 목재가공
        Max,

        /// <summary>
        /// COUNT does not track the member list; adding a profession changes Max but leaves COUNT
        /// at 9.
        /// </summary>
        COUNT = 9,   //!< 직업수
    };

    /// <summary>
    /// Members are ordered in groups of three per profession (chef, alchemist, metal, textile, wood
    /// share slots), which is what Count = 3 describes.
    /// </summary>
    public enum eArtisanToolType
    {
        Food,           // 요리_식재
        Drink,          // 연금_음료/약
        Snack,          // 요리_간식
        Transform,      // 연금_변신약
        Medical,        // 요리_의료품
        ReinForce,      // 연금_강화
        Weapon,         // 금속도공_무기
        MetalArmor,     // 금속도공_갑옷
        Decoration,     // 금속도공_장식
        TexTile,        // 재봉_직물
        TexTileArmor,   // 재봉_로브갑옷
        LeatherArmor,   // 재봉_가죽갑옷
        Furniture,      // 목재가공_인테리어
        Wood,           // 목재가공_마석연장
        Battle,         // 목재가공_전투
        Max,
        /// <summary>
        /// Count = 3 is a per-type constant, not the member total; Max after Battle is 15.
        /// </summary>
        Count   = 3,    //!< 타입에 해당하는 직업의 수
    }

    public enum eArmorMaterialType
    {
        None,
        Cloth,
        Leather,
        Chain,
        Plate,
        Stone,
        Wood,
        Max,
    };

    public enum eAssetLoadType
    {
        Async,
        Sync,
        Runtime,
    };

    /// <summary>
    /// Each comment names the physics query used for that detection kind; the order is implicit
    /// from C9CAT_NORMAL = 0, so inserting a member shifts every later value.
    /// </summary>
    public enum eAttackCollisionDetectType
    {
        C9CAT_NORMAL = 0,       // Physics.SphereCast
        C9CAT_RANGE,            // Physics.SphereCast
        C9CAT_BOMB,             // Physics.OverlapSphere
        C9CAT_RIGIDBODY,        // Physics.OverlapBox
        C9CAT_BONE,             // Physics.OverlapSphere
        C9CAT_HOOK,	            // Physics.OverlapSphere
        C9CAT_POINT = C9CAT_NORMAL, // a point attack is the normal detection
	};

    /// <summary>
    /// Single-bit values from 0x0001 up to 0x10000 so action states can be OR'd together; None uses
    /// bit 0x0001, not zero.
    /// </summary>
    public enum eAvatarActionState
    {
        None = 0x0001,
        CAS_WAIT = 0x0002,
        CAS_MOVE = 0x0004,
        CAS_ATTACK = 0x0008,
        CAS_SKILL = 0x0010,
        CAS_DAMAGE = 0x0020,
        CAS_DEAD = 0x0040,
        CAS_FLY = 0x0080,
        CAS_ATTACK_NORMAL = 0x0100,
        CAS_ATTACK_RANGE = 0x0200,
        CAS_ATTACK_HARD3 = 0x0400,
        CAS_ATTACK_HARD2 = 0x0800,
        CAS_ATTACK_HARD1 = 0x1000,
        CAS_MOVE_LEFT = 0x2000,
        CAS_MOVE_RIGHT = 0x4000,
        CAS_MOVE_FORWARD = 0x8000,
        CAS_MOVE_BACK = 0x10000,
    };

    /// <summary>
    /// None is 0xFF, outside the sequential range 0 to 10, so it reads as "no attack type" even
    /// when the value is stored in a single byte.
    /// </summary>
    public enum eAvatarAttackType
    {
        Normal = 0,
        Push,
        Down,
        DownFly,
        Catch,
        KnockDown,
        FlyInAttack,
        Ice,
        Rigid,
        Fire,
        TagetCatch,
        None = 0xFF,
        DamageOnly = 11, // damage without a reaction
        Up = 12, // a downed target is knocked up
    }

    /// <summary>
    /// None is last rather than zero, so the default value of this enum is Normal, not None.
    /// </summary>
    public enum eAvatarBodyState
    {
        Normal = 0,
        Defence,
        Avoid,
        SuperArmor,
        SemiSuperArmor,
        Crouch,
        Catch,
        Invincible,
        PerpectDefence,
        SuperArmorVsAI,
        ArrowDefence,
        ArrowPerpectDefence,

        None,
    };

    public enum eAvatarControllerType
    {
        None = 0,
        Player = 1,
        AI = 2,
    };

    public enum eAvatarDamageDirection
    {
        NormalDown = 0,
        NormalLeft,
        NormalRight,
        NormalUp,
        DownDamage,
        FlyingDamage,
        Rigid,
        None,
    }

    /// <summary>
    /// Max equals the element count (6) and can size per-element arrays.
    /// </summary>
    public enum eAvatarDamageElementType
    {
        DD = 0,
        MD,
        FD,
        WD,
        ED,
        SD,
        Max,
        Normal = DD, // physical damage
        Magic = MD, // magic damage
    };

    public enum eAvatarDamageState
    {
        NONE = 0,
        NORMAL,
        SKILL,
        PULL,
        CATCH,
        DOWN,
        STANDUP,
        KNOCKDOWN,
        DEAD,
        DEFENCE_PUSH,
        ICED,
        STUN,
        RIGID,
        WALLSTUN,
        HOOK,
        IDLE = NONE,
    }

    public enum eAvatarFlyState
    {
        None = 0,
        JumpFall,             // 죽은 후 튀어나와 땅에 떨어지는 연출부분 (각 다른곳으로)

        JumpFallFront,        // (전) 위 연출 방향세분화
        JumpFallLeft,         // (좌) 
        JumpFallRight,        // (우)
        JumpFallBack,         // (후) // 뒤로(백스텝이나 후퇴 강공격)

        Fly,
        Swim,
        OnBigMonster,         // 몬스터 어깨에 붙어있음

    }

    public enum eAvatarKnockDownTargetType
    {
        None = 0,
        Enemy,
        All,
    }

    /// <summary>
    /// Category values are fixed explicitly; Max = 4 counts the large categories.
    /// </summary>
    public enum eAvatarLargeCategory
    {
        PC             = 0,
        NPC            = 1,
        GMK            = 2,
        PET            = 3,
        Max            = 4,
    };

    public enum eAvatarMiddleCategoryGmk
    {
        Normal         = 0,
        Trap           = 1,
        Shrine         = 2,
        Chest          = 3,
        Max            = 4,
    };

    public enum eAvatarMiddleCategoryNpc
    {
        Monster        = 0,
        VillageNpc     = 1,
        Creature       = 2,
        Event          = 3,
        Max            = 4,
    };

    public enum eAvatarReactDirection
    {
        AttackerBack = 0,
        AttackerFront = 1,
        HitDirFront = 2,
        HitDirBack = 3,
        SuffererFront = 4,
        SuffererBack = 5,
    }

    public enum eAvatarSmallCategoryChest
    {
        Normal         = 0,
        Hidden         = 1,
        Reward         = 2,
        Max            = 3,
    };

    public enum eAvatarSmallCategoryMonster
    {
        Normal         = 0,
        Named          = 1,
        MidBoss        = 2,
        NormalBoss     = 3,
        BigBoss        = 4,
        Elite          = 5,
        Max            = 6,
    };

    public enum eAvatarSmallCategoryShrine
    {
        HP             = 0,
        MP             = 1,
        HPMP           = 2,
        Max            = 3,
    };

    /// <summary>
    /// Max = 1 sits in the middle of the list, so it does not bound the values after it;
    /// ArtisanTool through PostBox run from 2 to 10.
    /// </summary>
    public enum eAvatarSmallCategoryVillageNpc
    {
        Normal         = 0,
        Max            = 1,    // 이동 가능
        ArtisanTool    = 2,    // 이동 불가
        TaskBoard      = 3,    // 이동 불가. 퀘스트 게시판 
        Vendor         = 4,
        Trainer        = 5,
        Artisan        = 6,
        Actioneer      = 7,
        StoreKeeper    = 8,
        Door           = 9,
        PostBox        = 10,
    };

    public enum eAvatarPlayerClassType
    {
        Warrior = 0,
        Ranger = 1,
        Sorcerer = 2,
        Giant = 3,
        Tamer = 4,
        Blader = 5,
        Valkyrie = 6,
        Wizard = 7,
        Max = 8,
    }

    /// <summary>
    /// Single-bit flags from 0x00000001 to 0x00200000; None occupies bit 0x1, so an all-zero mask
    /// differs from None.
    /// </summary>
    public enum eAvatarStatusFlag
    {
        None                              = 0x00000001, //!< 해당되는 항목 없음
        ActionScriptReady                 = 0x00000002, //!< 캐릭터객체의 로딩완료 지점에서 참으로 설정되어짐
        ShowName                          = 0x00000004, //!< 캐릭터들의 이름을 표시할것인지 검사
        ShowHP                            = 0x00000008, //!< 체력을 보여줄것인지 검사 
        ShowCross                         = 0x00000010, //!< 크로스 이팩트를 보일것인지 검사
        Intruder                          = 0x00000020, //!< 침입자의 설정
        Observer                          = 0x00000040, //!< 관전 모드에서 사용하는 플레이어 설정
        Invisible                         = 0x00000080, //!< 인비저블 상태임을 알린다.
        IgnoreCatch                       = 0x00000100, //!< 공격시 위주기를 하지 않도록 해주는 상태를 알린다.
        SingleHit                         = 0x00000200, //!< 한 에니메이션에서 공격 대상에 대한 충돌 감지를 오직 한번만 일반공격을 하는지 검사한다
        IngnoreHook                       = 0x00000400, //!< 갈퀴를 무시할지 여부를 체크한다.        
        NotNetworkSync                    = 0x00000800, //!< 싱크 대상에 제외하도록 하는 상태
        CONTINUE_USEITEM                  = 0x00001000, //!< 자가에서 아이템 사용후 연속으로 사용하지 않도록 하기위한 상태값
        FOOTIKABLE                        = 0x00002000, //!< 발차기를 할 수 있는지 여부 확인
        USE_CASTINGTIME                   = 0x00004000, //!< 스킬 시전시간 체크
        DAMAGEACTION                      = 0x00008000, //!< F_PLAYACT_DAMAGE 액션을 돌리기 위한 플래그
        BRANCH_DAMAGEACTION               = 0x00010000, //!< F_PLAYACT_DAMAGE가 브렌치 될 액션이 있는지 체크하기위한 플래그
        EXIST_TRAIL                       = 0x00020000, //!< 트레일을 가지고 있는지에 대한 체크 플래그
        AIR_ACTION                        = 0x00040000, //!< 공중에 떠 있는 상태에서 특정한 액션을 요구할 때 사용하기 위한 플래그
        CATCH_NOT_FOCUS                   = 0x00080000, //!< 위주기를 타겟을 바라보고 공격하지 않는다
        LOOKIKABLE                        = 0x00100000, //!< 타겟을 바라보면서 움직일 수 있는지 체크(상대적 방향에 대한 Step Action을 정상적으로 표사하기 위한 플래그)
        IntruderHideID                    = 0x00200000, //!< C9C9CShowName() 에서 투명 상태 캐릭터에 대한 핸들링을 위한 플래그추가
        INTRUDER = Intruder,
        OBSERVER = Observer,
        CROSSUI = ShowName, // chart shows the name (IsActionAttr(4))
        HP_CROSSUI = ShowHP, // chart shows the HP (IsActionAttr(8))
        ACTIONEFFECT_CROSSUI = ShowCross,
        EffectSet = EXIST_TRAIL, // chart has a trail or channeling effect
	};

    public enum eAvatarStunType
    {
        NONE = 0,
        SET_STUN,       // 얼음 상태에 걸려 아무행동도 하지 못한다. (행동 자체를 못하는 상태)
        SET_STUNACTION, // 스턴 상태이긴 하지만 자유롭게 행동 할 수 있는 상태 (스킬 사용가능 공격 가능 등 플레이어가 행동중이라면 준비동작에 돌입된다면서  동작 스킬이 캔슬되는 상황은 없이 사용)
        RESET_STUN,
    }

    /// <summary>
    /// Values are grouped in bands: 0 for basic movement, 1000 for actions, 2000 for reactions,
    /// 3000 for death, so a band can be tested by range.
    /// </summary>
    public enum eAvatarSubState
    {
        Unknown = -1,
        Stand = 0,
        Idle,
        Move,
        Run,
        Attack = 1000,
        Guard,
        Dash,
        Jump,
        Skill_1,
        Skill_2,
        Skill_3,
        Skill_4,
        Skill_5,
        Combo_1, 
        Combo_2,
        Combo_3,
        Combo_4,
        Channel,
        ChannelLoop,
        Overlay_1,
        Overlay_2,
        /// <summary>
        /// Hit restarts the numbering at 2000; members added before it must stay below 2000 to keep
        /// the bands apart.
        /// </summary>
        Hit = 2000,
        KnockDown,
        beTaken,
        Dead = 3000,
    }

    /// <summary>
    /// Members before Max are the stat slots (Max = 34) and can index stat arrays; Const and the
    /// entries after it fall beyond Max and stay out of such arrays.
    /// </summary>
    public enum eAvatarStatParamType
    {
        HP,
        HP_MAX,
        MP,
        MP_MAX,
        SYS_SHIELD,
        SYS_SHIELD_MAX,
        HP_REGEN,
        MP_REGEN,
        PHY_ATK,
        PSY_ATK,
        PHY_DEF,
        PSY_DEF,
        PHY_PEN,
        PHY_PEN_RATIO,
        PSY_PEN,
        PSY_PEN_RATIO,
        TEN,
        MOV_SPD,
        ATK_SPD,
        ATK_RANGE,
        ATK_CRI_CHANCE,
        ATK_CRI_DMG,
        SKILL_CRI_CHANCE,
        SKILL_CRI_DMG,
        ATK_LIFE_STEAL,
        SKILL_LIFE_STEAL,
        DMG_REDUCTION,
        DMG_REDUCTION_RATIO,
        DMG_APPLY_RATIO,
        HEAL_APPLY_RATIO,
        ABILITY_POWER,
        SKILL_COOL_REDUCTION,
        PHY_MOD,
        PSY_MOD,

        Max,
        /// <summary>
        /// Everything from here on has a value above Max, so code bounded by Max never sees these.
        /// </summary>
        Const,  // 옵션 상수화. sd,hp등 문자에 따라...
        None,
        PHY_SHIELD,
        CHILL_SHIELD,
        SYNC_GAUGE,
        SYNC_GAUGE_RATIO,
    };

    public enum eAvatarTeamRelationship
    {
        Enemy = 0,
        Alliance,
        Neutrality,
        Any,        // 적, 아군, 중립구분없이 모두
    }

    public enum eC9_MESSAGE_ADDITEM_TYPE
    {
        TYPE_C9_MESSAGE_ADD_INVENTORY = 0,
        TYPE_C9_MESSAGE_ADD_EXCHANGE,
        TYPE_C9_MESSAGE_ENCHANT_ITEM,

    };

    public enum eC9_MESSAGE_GUILD_INVENTORY_ADD_ITEM_TYPE
    {
        TYPE_C9_MESSAGE_ADD_GUILD_INVENTORY_ITEM = 0,

    };

    /// <summary>
    /// Bit flags meant to be combined into one value.
    /// </summary>
    public enum eC9NSSAHF
    {
        C9NSSAHF_BACKHIT = 0x00000001,		// 공격시 공격대상이 뒤에 있는지 체크하여 뒤판정 제외
        C9NSSAHF_FLYINGCOMBO = 0X00000002,  // 타격시 에어콤보 타격여부 설정(공중에 상대가 있다면 이값을 1로 둔다)
    };

    /// <summary>
    /// Members are implicit from 0; their numeric values cross the client/engine boundary, so new
    /// codes go at the end only.
    /// </summary>
    public enum eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE
    {
        C9MPCP1T_PRINT_MESSAGE_FROM_ENGINE = 0,
        C9MPCP1T_EXCHG_OK,
        C9MPCP1T_OPEN_SHOP,
        C9MPCP1T_OPEN_ENCHANT,
        C9MPCP1T_CREATE_GUILD_HOUSE,                // 길드 하우스 생성 완료
        C9MPCP1T_UPGRADE_GUILD_HOUSE,               // 길드 하우스 승격 완료
        C9MPCP1T_LEARN_SKILL_OK,                    // 캐릭터 스킬 습득 완료
        C9MPCP1T_UPDATE_GUILD_POINT,                // 길드 포인트 갱신
        C9MPCP1T_LEARN_GUILD_SKILL_OK,              // 기술 리스트 습득 완료
        C9MPCP1T_LEARN_PC_GUILD_SKILL_OK,           // 캐릭터 길드 스킬 습득 완료
        C9MPCP1T_LEARN_PC_GUILD_BUFF_OK,            // 캐릭터 길드 버프 스킬 습득 완료
        C9MPCP1T_REMOVE_PC_GUILD_SKILL,             // 캐릭터 길드 스킬 제거
        C9MPCP1T_REMOVE_PC_GUILD_BUFF,              // 캐릭터 길드 버프 제거
        C9MPCP1T_ADD_PC_GUILD_SKILL_SLOTS,          // 캐릭터 길드 스킬 슬롯 추가
        C9MPCP1T_ADD_PC_GUILD_BUFF_SLOTS,           // 캐릭터 길드 버프 슬롯 추가
        C9MPCP1T_ADD_GUILD_NOTICE,                  // 길드 공지사항 추가
        C9MPCP1T_REMOVE_GUILD_NOTICE,               // 길드 공지사항 제거
        C9MPCP1T_ADD_SKILL_POINT,		            // 스킬 포인트 추가 (영웅의기록 연동)
        C9MPCP1T_ADD_MONEY_EXCHANGE,                // 현질화폐 습득
        C9MPCP1T_REPAIR_ITEM,                       // 아이템 수리
        C9MPCP1T_CHANGE_MAP_CHANNEL,                // 채널변경
        C9MPCP1T_SHOW_MAP_CHANNEL,                  // 채널 리스트
        C9MPCP1T_CHANGE_STACK_ITEM,                 // 중첩가능한 아이템 변경
        C9MPCP1T_ADD_GOAL_CHARACTER,                // 몬스터 카운팅 표식
        C9MPCP1T_REMOVE_GOAL_CHARACTER,             // 몬스터 카운팅 표식 
        C9MPCP1T_ARTISAN_COMBINATION,               // 장인 조합(지금은 아이템 제작할때만)
        C9MPCP1T_RESULT_MISSION,
        C9MPCP1T_ADD_TUTORIAL_MESSAGE,
        C9MPCP1T_REMOVE_TUTORIAL_MESSAGE,
        C9MPCP1T_SET_MISSION_ROUTING,
        C9MPCP1T_UPDATE_CHANNEL_INFO,
        C9MPCP1T_PLAYER_CLASS_UP,
        C9MPCP1T_UPDATE_INSTANCE_INFO,
        C9MPCP1T_GVG_PROGRESS,                      // GvG 진행여부
        C9MPCP1T_DEATHMATCH_PROGRESS,               // DeathMatch 진행여부
        C9MPCP1T_SHOW_NPC_PATH,                     // NPC 위치정보 표시
        C9MPCP1T_SHOW_STAGEMAP_PANEL,               // StageMap 패널 표시
        C9MPCP1T_SHOW_ROUND_UI,                     // 라운드 카운팅
        C9MPCP1T_UPDATE_LADDER_UI,
        C9MPCP1T_CHAT_INPUT_PANEL_TYPE_SET,         // 채팅 채널 업데이트
        C9MPCP1T_SHOW_ITEM_BAG,                     // 아이템 인벤토리 보기
        C9MPCP1T_ITEM_COMBINATION_RESULT,           // 아이템 조합 결과 처리
        C9MPCP1T_SHOW_ENEMY_PLAYER_MAP,             // 미니맵에 적들위치 표시 
        C9MPCP1T_SHOW_MESSAGE_DRWARFARE_ERROR,      // 신성쟁탈전 애솔이 잡혔을때 메시지 출력
        C9MPCP1T_SHOW_BATTING_MESSAGE,              // 배틀용 특정 메시지 출력
        C9MPCP1T_REQUEST_MONSTER_VALUE,             // 몬스터 정보 요청
        // names the message setters use
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PRINT_MES_FROM_ENGINE = C9MPCP1T_PRINT_MESSAGE_FROM_ENGINE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_EXCHANG_OK = C9MPCP1T_EXCHG_OK,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_OPEN_SHOP = C9MPCP1T_OPEN_SHOP,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_OPEN_ENCHANT = C9MPCP1T_OPEN_ENCHANT,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_CREATE_GUILDHOUSE = C9MPCP1T_CREATE_GUILD_HOUSE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPGRADE_GUILDHOUSE = C9MPCP1T_UPGRADE_GUILD_HOUSE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_LEARN_SKILL_OK = C9MPCP1T_LEARN_SKILL_OK,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_GUILD_POINT = C9MPCP1T_UPDATE_GUILD_POINT,
        eC9_RECEIVE_TYPE_LEARN_GUILDTREE_OK = C9MPCP1T_LEARN_GUILD_SKILL_OK,
        eC9_RECEIVE_TYPE_LEARN_PCTREE_OK = C9MPCP1T_LEARN_PC_GUILD_SKILL_OK,
        eC9_RECEIVE_TYPE_LEARN_PC_GUILD_BUFF_OK = C9MPCP1T_LEARN_PC_GUILD_BUFF_OK,
        eC9_RECEIVE_TYPE_REMOVE_PCTREE = C9MPCP1T_REMOVE_PC_GUILD_SKILL,
        eC9_RECEIVE_TYPE_REMOVE_GUILD_BUFF = C9MPCP1T_REMOVE_PC_GUILD_BUFF,
        eC9_RECEIVE_TYPE_ADD_PCTREE = C9MPCP1T_ADD_PC_GUILD_SKILL_SLOTS,
        eC9_RECEIVE_TYPE_ADD_GUILD_BUFF = C9MPCP1T_ADD_PC_GUILD_BUFF_SLOTS,
        eC9_RECEIVE_TYPE_ADD_GUILD_NOTICE = C9MPCP1T_ADD_GUILD_NOTICE,
        eC9_RECEIVE_TYPE_REMOVE_GUILD_NOTICE = C9MPCP1T_REMOVE_GUILD_NOTICE,
        eC9_RECEIVE_TYPE_ADD_SKILLPOINT = C9MPCP1T_ADD_SKILL_POINT,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MONEY = C9MPCP1T_ADD_MONEY_EXCHANGE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REPAIR_ITEM = C9MPCP1T_REPAIR_ITEM,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_CHANGE_MAP_CHANNEL = C9MPCP1T_CHANGE_MAP_CHANNEL,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_MAP_CHANNEL = C9MPCP1T_SHOW_MAP_CHANNEL,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_CHANGE_STACK_ITEM = C9MPCP1T_CHANGE_STACK_ITEM,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ADD_GOAL_CHAR = C9MPCP1T_ADD_GOAL_CHARACTER,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REMOVE_GOAL_CHAR = C9MPCP1T_REMOVE_GOAL_CHARACTER,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ARTISAN_RESULT_ITEM = C9MPCP1T_ARTISAN_COMBINATION,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_RESULT_MISSION = C9MPCP1T_RESULT_MISSION,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ADD_TUTORIAL_MESSAGE = C9MPCP1T_ADD_TUTORIAL_MESSAGE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REMOVE_TUTORIAL_MESSAGE = C9MPCP1T_REMOVE_TUTORIAL_MESSAGE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MISSION_ROUTING = C9MPCP1T_SET_MISSION_ROUTING,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPDATE_CHANNEL_INFO = C9MPCP1T_UPDATE_CHANNEL_INFO,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PLAYER_CLASSUP = C9MPCP1T_PLAYER_CLASS_UP,
        eC9_RECEIVE_TYPE_UPDATE_INSTANCE_INFO = C9MPCP1T_UPDATE_INSTANCE_INFO,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPDATE_GVG_PROGRESS = C9MPCP1T_GVG_PROGRESS,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPDATE_DEATHMATCH_PROGRESS = C9MPCP1T_DEATHMATCH_PROGRESS,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_NAVIGATION_TO_NPC = C9MPCP1T_SHOW_NPC_PATH,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_STAGE_MAP = C9MPCP1T_SHOW_STAGEMAP_PANEL,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SURVIVAL_ROUND = C9MPCP1T_SHOW_ROUND_UI,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_LADDER_UI_UPDATE = C9MPCP1T_UPDATE_LADDER_UI,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_INPUT_PANEL_CHAT_TYPE = C9MPCP1T_CHAT_INPUT_PANEL_TYPE_SET,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_ITEM_BAG = C9MPCP1T_SHOW_ITEM_BAG,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ITEM_COMBINATION_RESULT = C9MPCP1T_ITEM_COMBINATION_RESULT,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_ENEMY_PC_ON_MAP = C9MPCP1T_SHOW_ENEMY_PLAYER_MAP,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_DR_ENTER_ERROR = C9MPCP1T_SHOW_MESSAGE_DRWARFARE_ERROR,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_BETTING_ITEM = C9MPCP1T_SHOW_BATTING_MESSAGE,
        eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REQUEST_MONSTER_VALUE = C9MPCP1T_REQUEST_MONSTER_VALUE,
    };

    public enum eC9_MESSAGE_PROCESS_CLIENT_PARAM2_TYPE
    {
        C9MPCP2T_LEVEL_UP = 0,
        C9MPCP2T_ADD_MONEY_STORE,
        C9MPCP2T_MOVE_PORTAL,
        C9MPCP2T_ITEM_DUR,
        C9MPCP2T_SHOW_GAME_PANEL,
        C9MPCP2T_ADD_GOAL_CHARACTER,        // 몬스터 카운팅 표식
        C9MPCP2T_ARTISAN_LEV_EXP,		    // 장인 레벨 경험치, param3(타입), param4(값)
        C9MPCP2T_ARTISAN_TOOL,		    // 장인 툴, param3(타입), param4(값)
        C9MPCP2T_CHANGE_MAP,		    // 맵 이동 
        C9MPCP2T_MONSTER_VALUE,		    // 몬스터 정보
        C9MPCP2T_BOSS_MONSTER_VALUE,	// 보스몬스터 정보
        C9MPCP2T_SET_DAMAGE_INDICATE,	// 데미지 표시기 
        C9MPCP2T_SET_START_ACTION_OK,	// 스타트 액션 진행 여부 
        C9MPCP2T_SET_CHARACTER_FLAG,	// 캐릭터 플래그 설정
        C9MPCP2T_CHANGE_CHARACTER_SPEED,// 캐릭터 속도 변경
        C9MPCP2T_ADD_AISPEECH,		// 캐릭터 말풍선
        C9MPCP2T_PARTY_MATCH_LIST_UID,	// 파티 매치 리스트 정보
        C9MPCP2T_PARTY_MATCH_REG_UID,	// 파티 매치 완료 정보
        C9MPCP2T_PARTY_ITEM_ROUTING_VALUE,
        C9MPCP2T_PVP_PROGRESS_INFO,
        C9MPCP2T_FADE_SCREEN,
        C9MPCP2T_CUSTOM_SHOW_HAIR,
        C9MPCP2T_LEGEND_USE,	            // 유산 누적 진행도 갱신 정보
        C9MPCP2T_LEGEND_RELEASE,	        // 유산 새 레벨해금 정보
        C9MPCP2T_GVG_DESTROYCNT,	        // GvG 크리스탈 갯수
        C9MPCP2T_DEATHMATCH_DESTROYCNT,	    // DeathMatch 죽인 횟수(점수)
        C9MPCP2T_ADD_MONEY_INVENTORY,       // 돈 인벤토리 추가
    };

    public enum eC9_MESSAGE_PROCESS_CLIENT_PARAM3_TYPE
    {
        C9MPCP3T_REVIVAL_PLAYER = 0,
        C9MPCP3T_SET_PLAYER_PICKITEM_MESSAGE,
        C9MPEP3T_RESULT_RAND_ITEM,
    };

    public enum eC9_MESSAGE_PROCESS_CLIENT_PARAM4_TYPE
    {
        C9MPCP4T_MOVE_AI = 0,
        C9MPCP4T_MISSION_RESULT_INFO,
        C9MPCP4T_DAMAGE_INFO,
        C9MPCP4T_GET_EXP_MESSAGE,
    };

    /// <summary>
    /// Several members carry the C9MPCP1T_ prefix although they belong to this type list; their
    /// values are positions in this enum.
    /// </summary>
    public enum eC9_MESSAGE_PROCESS_CLIENT_TYPE_TYPE
    {
        C9MPCTT_ERROR = 0,
        C9MPCTT_GAME_START,
        C9MPCTT_UPDATE_SERVERLIST,
        C9MPCTT_CHARACTER_SELECT_CHANNLEL,
        C9MPCTT_UPDATE_PARTY_INFO,
        C9MPCTT_PARTY_MATCH_ICON_SHOW,      // 파티 공식모집 공지 I
        C9MPCTT_PARTY_MATCH_ICON_HIDE,      // 파티 공식모집 공지 O
        C9MPCTT_PARTY_MATCH_ICON_CLEAR,     // 파티 공식모집 공개 등록 정보 초기화
        C9MPCTT_PARTY_CHANGE,               // 파티 공식모집 변경 정보
        C9MPCTT_PC_INVEN_UPDATE,
        C9MPCTT_NPC_SPEECH_OK,
        C9MPCTT_QUEST_ACCEPT_OK,
        C9MPCTT_ITEM_EXCHANGE_WAIT,
        C9MPCTT_ITEM_EXCHANGE_REQ,
        C9MPCTT_ITEM_EXCHANGE_ACCEPT,
        C9MPCTT_EXCHG_CANCEL,
        C9MPCTT_EXCHG_FINISH,
        C9MPCTT_CLOSE_MESSAGEBOX,
        C9MPCTT_OPEN_STORE,
        C9MPCTT_UPDATE_STORE,
        C9MPCTT_MISSION_COMPLETE,
        C9MPCTT_UPDATE_PRIVATE_SHOP,
        C9MPCTT_REGEDIT_PRIVATE_SHOP,
        C9MPCTT_ADD_PRIVATE_SHOP_ITEM,
        C9MPCTT_ADD_PRIVATE_SHOP_ITEMLIST,
        C9MPCTT_REMOVE_PRIVATE_SHOP,    
        C9MPCTT_UPDATE_ITEM_MARKET,
        C9MPCTT_UPDATE_INVEN_LIST,
        C9MPCTT_UPDATE_OPTION_LIST,
        C9MPCTT_UPDATE_SOCKET_LIST,
        C9MPCTT_RESET_SKILL_LIST,
        C9MPCTT_RESET_GUILD_SKILL_LIST,     // UI 표시부분을 다시 로딩하도록 설정
        C9MPCTT_UPDATE_SLOT_INFO,
        C9MPCTT_UPDATE_PLAYER_INFO,
        C9MPCTT_UPDATE_PLAYER_EXP_INFO,
        C9MPCTT_REFRESH_CHARACTER_STAT_PANEL,
        C9MPCTT_REFRESH_REVIVALCOIN_INFO,
        C9MPCTT_REQUEST_SHRINE_EVENT,
        C9MPCTT_REQUEST_NPC_EVENT,
        C9MPCTT_SHOW_TUTORIAL_MESSAGE,
        C9MPCTT_COMPLETE_TUTORIAL_MESSAGE,
        C9MPCTT_CANCEL_TUTORIAL_MESSAGE,
        C9MPCTT_SCREEN_FREEZE_TUTORIAL_MESSAGE,
        C9MPCTT_SCREEN_UNFREEZE_TUTORIAL_MESSAGE,
        C9MPCTT_DISMANTLE_ITEM,
        C9MPCTT_GUILD_UPDATE_INFO,
        C9MPCTT_GUILD_UPDATE_INDEX,
        C9MPCTT_GUILD_UPDATE_RESET,
        C9MPCTT_GUILD_PANEL_HIDE,
        C9MPCTT_GUILD_HOUSE_ADD_ITEM,
        C9MPCTT_ENTER_GUILD_HOUSE,
        C9MPCTT_GUILD_STORE_UPDATE,
        C9MPCTT_GUILD_STORE_MONEY_UPDATE,
        C9MPCTT_MISSION_SCORE_INFO,
        C9MPCTT_MISSION_FAILED,
        C9MPCTT_COMMUNITY_BUDDY_SET,
        C9MPCTT_COMMUNITY_BLOCKER_SET,
        C9MPCTT_POST_LIST_UPDATE,
        C9MPCTT_UPDATE_QUESTPANEL_LIST,
        C9MPCTT_CLEAR_QUESTPANEL_LOG,
        C9MPCTT_RELOAD_QUESTPANEL_LOG,
        C9MPCTT_REFRESH_DUTYQUEST_PANEL,
        C9MPCTT_REFRESH_NEXT_COMPLETE_QUEST,
        C9MPCTT_SEND_INGAME_SHOP_REQ,
        C9MPCTT_OPEN_INGAME_SHOP,
        C9MPCTT_SET_INGAME_SHOP_ITEM,
        C9MPCTT_SET_INGAME_BUY_ITEM,
        C9MPCTT_SET_INGAME_GIFT_ITEM,
        C9MPCTT_UPDATE_HAN_COIN,
        C9MPCTT_OPEN_SALE_PANEL,
        C9MPCTT_UPDATE_TAG_PAGE,
        C9MPCP1T_GVG_UPDATE_SCORE,
        C9MPCP1T_GVG_ALARM,
        C9MPCP1T_DEATHMTACH_UPDATE_SCORE,
        C9MPCP1T_DEATHMTACH_ALARM,
        C9MPCP1T_SVV_UPDATE_SCORE,
        C9MPCP1T_SVV_RESULT,
        C9MPCP1T_HIDE_CHAR_SLOT_UI,
        C9MPCP1T_PVP_REMATCH,
        C9MPCP1T_LEGEND_RESET_LIST,					// 유산 갱신 리스트 (옵션 UI를 GM 재로딩)
        C9MPCP1T_DISABLE_PICKUP_ITEM,                   // 픽업 오브젝트에 대한 아이템을 제거하여 픽업 오브젝트와 충돌되지 않도록 함
        C9MPCP1T_CANCEL_MOVEMAP_APPROVAL,
        C9MPCTT_DISCONNECT_P2P,							// P2P 세션이 House의 이동 때문에 풀린 경우 정렬을 위해서 클라이언트에게 보내는 메시지 (PrivateShop, PartyMatch 등)
        C9MPCTT_PVP_OBSERVER_UPDATE,						// PVP Observer UI 갱신
        C9MPCTT_GVG_OBSERVER_UPDATE,
        C9MPCTT_ACTIVE_FURY,							    // 신성력 활성화 동작 통지
        C9MPCTT_MAX_FURY,							        // 신성력 최고조 도달 통지
        C9MPCTT_WEEKLY_RELAY_UPDATE,						// 주간 성장의 릴레이 갱신
        C9MPCTT_REFRESH_UI_MERCENARY_INFOLIST,				// 랜덤 소환몹 획득후 리스트 갱신요청
        C9MPCTT_REFRESH_MERCENARY_ADDED_SKILL,				// 유산스킬 획득후 동료 스킬슬롯 갱신요청
        C9MPCTT_REFRESH_UI_DRWARFARE,						// 신성쟁탈전에서 신성력을 획득했을때 사용합니다.
        C9MPCP1T_CW_PLAYERS_SCORE,
    };

    /// <summary>
    /// The value name reads as it stands; it uses the client-side C9MPCP1T_ prefix inside the
    /// engine list.
    /// </summary>
    public enum eC9_MESSAGE_PROCESS_ENGINE_PARAM1_TYPE
    {
        C9MPCP1T_SET_FURY_VALE = 0,
        // names the message setters use
        EC9_MESSAGE_PROCESS_ENGINE_PARAM1_TYPE_RECEIVE_C2S_UPDATE_FURY_COUNT = C9MPCP1T_SET_FURY_VALE,
    };

    public enum eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE
    {
        C9MPEP2T_DEAD_ACTION = 0,
        C9MPEP2T_CHECK_TARGET,
        C9MPEP2T_DESTROY_PHYSICS_OBJECT,
        C9MPEP2T_PICK_PHYSICS_OBJECT,
        C9MPEP2T_SET_SKILL_ONOFF,
        C9MPEP2T_SET_STUN_VALUE,
        C9MPEP2T_SET_CHANGE_TEAMID,
        C9MPEP2T_DELETE_CHARACTER,
        C9MPEP2T_SET_ITEM_FLAG,             // 쿨타임 중인 아이템에 대한 정보 갱신(시퀀스)
        C9MPEP2T_SET_ITEM_SEAL_CNT,             // 사용 가능한 액티브 스킬 횟수 정보 갱신(시퀀스)
        C9MPEP2T_SET_ITEM_END_DATE,             // 유료 아이템 사용 기간 정보 갱신(DDHH)
        // names the message setters use
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_DEAD_CHARACTER_ACTION = C9MPEP2T_DEAD_ACTION,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_START_COUNTATTACK = C9MPEP2T_CHECK_TARGET,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_REQ_BREAKABLE_OBJ = C9MPEP2T_DESTROY_PHYSICS_OBJECT,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_REQ_PICKUP_PHYSICS_OBJ = C9MPEP2T_PICK_PHYSICS_OBJECT,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_ANI_SKILL_APPLIED = C9MPEP2T_SET_SKILL_ONOFF,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_RESULT_FOR_STUN = C9MPEP2T_SET_STUN_VALUE,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_TEAM = C9MPEP2T_SET_CHANGE_TEAMID,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_GAME_ERASE_OBJECT = C9MPEP2T_DELETE_CHARACTER,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_ITEM_FLAG = C9MPEP2T_SET_ITEM_FLAG,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_ITEM_SEALCOUNT = C9MPEP2T_SET_ITEM_SEAL_CNT,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_ITEM_END_DATE = C9MPEP2T_SET_ITEM_END_DATE,
    }

    public enum eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE
    {
        C9MPEP3T_CHANGE_EQUIP_STACK_ITEM = 0,
        C9MPEP3T_CHANGE_COUNT_STACK_ITEM,   // 아이템 숫자에 따라 애니메이션 
        C9MPEP3T_EVENT_OBJECT_ACTION,
        C9MPEP3T_TARGET_DAMAGE,
        C9MPEP3T_SET_HPMP,
        C9MPEP3T_SET_PROCESS_TARGET_ID,
        C9MPEP3T_MOVE_POSITION,             // 특정 좌표로 순간 이동하고자 할 때 사용
        C9MPEP3T_ADD_THREAT,
        C9MPEP3T_SET_CATCH_ACTION,              // 붙잡힌 상황에 대한 액션을 강제로 지시 할 수 있도록 한다.
        C9MPEP3T_SET_PUSHPULL_ACTION,           // 스킬에 의해 강제 당하는 액션을 강제로 돌려 줄 수 있도록 한다.
        // names the message setters use
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_CHANGE_EQUIP_STACK_ITEM = C9MPEP3T_CHANGE_EQUIP_STACK_ITEM,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_CHANGE_COUNT_STACK_ITEM = C9MPEP3T_CHANGE_COUNT_STACK_ITEM,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_C2S_REQ_EVENT_ACTION = C9MPEP3T_EVENT_OBJECT_ACTION,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_PUBLIC_ACTION_HIT_REACT = C9MPEP3T_TARGET_DAMAGE,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_RESP_INITIAL_STATUS = C9MPEP3T_SET_HPMP,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_TARGET_CHANGE = C9MPEP3T_SET_PROCESS_TARGET_ID,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_MOVE_POS_TYPE = C9MPEP3T_MOVE_POSITION,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_C2S_REQ_ADD_THREAT = C9MPEP3T_ADD_THREAT,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_CATCH_ACTION = C9MPEP3T_SET_CATCH_ACTION,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_C2S_PUSHPULL_ACTION = C9MPEP3T_SET_PUSHPULL_ACTION,
    }

   

    internal enum eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE
    {
        C9MPEP4T_CREATE_ITEM = 0,
        C9MPEP4T_SET_ABNORMAL,
        C9MPEP4T_SET_SUMMON_INFO,
        C9MPEP4T_SET_STANDUP_ACTION,
        C9MPEP4T_THROW_PHYSICS_OBJECT,
        // names the message setters use
        EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_S2C_CREATE_ITEM_S2C_O = C9MPEP4T_CREATE_ITEM,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_S2C_ANI_ABNORMAL = C9MPEP4T_SET_ABNORMAL,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_S2C_FORCE_ACTION = C9MPEP4T_SET_STANDUP_ACTION,
        EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_C2S_RESULT_OF_HIT_TO_CATAPULT = C9MPEP4T_THROW_PHYSICS_OBJECT,
    }

    public enum eC9_MESSAGE_PROCESS_ENGINE_TYPE_TYPE
    {
        C9MPETT_SAMPLE = 0,
    };

    public enum eC9_MESSAGE_REMOVEITEM_TYPE
    {
        TYPE_C9_MESSAGE_REMOVE_INVENTORY = 0,
        TYPE_C9_MESSAGE_OUT_INVENTORY,
        TYPE_C9_MESSAGE_OUT_INVENTORY_ENCHANT,
        TYPE_C9_MESSAGE_MOVE_STORE2INVEN,
        TYPE_C9_MESSAGE_MOVE_INVEN2STORE,
        TYPE_C9_MESSAGE_OUT_INVEN2EXCHANGE,
        TYPE_C9_MESSAGE_MOVE_GUILD_STORE2INVEN,
        TYPE_C9_MESSAGE_MOVE_GUILD_INVEN2STORE,
    };

    /// <summary>
    /// Message type values are sequential from 0; they are exchanged as numbers, so reordering or
    /// inserting changes the meaning of existing messages.
    /// </summary>
    public enum eC9_MESSAGE_TYPE
    {
        TYPE_C9_MESSAGE_PACKAGE = 0,
        TYPE_C9_MESSAGE_PROCESS_CLIENT_TYPE,
        TYPE_C9_MESSAGE_PROCESS_CLIENT_PARAM1,
        TYPE_C9_MESSAGE_PROCESS_CLIENT_PARAM2,
        TYPE_C9_MESSAGE_PROCESS_CLIENT_PARAM3,
        TYPE_C9_MESSAGE_PROCESS_CLIENT_PARAM4,

        TYPE_C9_MESSAGE_PROCESS_ENGINE_TYPE,
        TYPE_C9_MESSAGE_PROCESS_ENGINE_PARAM1,
        TYPE_C9_MESSAGE_PROCESS_ENGINE_PARAM2,
        TYPE_C9_MESSAGE_PROCESS_ENGINE_PARAM3,
        TYPE_C9_MESSAGE_PROCESS_ENGINE_PARAM4,

        TYPE_C9_MESSAGE_EQUIP_ITEM,
        TYPE_C9_MESSAGE_SET_SUMMON_INFO,
        TYPE_C9_MESSAGE_SET_SUMMON_MERCENARY_INFO,
        TYPE_C9_MESSAGE_CHAT,

        TYPE_C9_MESSAGE_SET_AI_ACTION,
        TYPE_C9_MESSAGE_SET_DAMAGE_ACTION,
        TYPE_C9_MESSAGE_SET_DETACH_ACTION,

        TYPE_C9_MESSAGE_CREATE_CHARACTER,
        TYPE_C9_MESSAGE_SET_PLAYER_POS,
        TYPE_C9_MESSAGE_SET_PLAYER_ACTION,
        TYPE_C9_MESSAGE_FIRE_ATTACK_RAY,

        TYPE_C9_MESSAGE_NETWORK_SEND_SERVER,
        TYPE_C9_MESSAGE_NETWORK_SEND_SERVER_ATTACK,
        TYPE_C9_MESSAGE_NETWORK_SEND_SERVER_USE_ITEM,
        TYPE_C9_MESSAGE_DAMAGE_INFO,
        TYPE_C9_MESSAGE_ADD_ITEM,
        TYPE_C9_MESSAGE_REMOVE_ITEM,
        TYPE_C9_MESSAGE_GUILD_INVENTORY_ADD_ITEM,
        TYPE_C9_MESSAGE_GUILD_INVENTORY_REMOVE_ITEM,


        TYPE_C9_MESSAGE_PRINT_MESSAGE,
        TYPE_C9_MESSAGE_HERALD,
        TYPE_C9_MESSAGE_MATCH_UI,
        TYPE_C9_MESSAGE_MISSION_RESULT,
        TYPE_C9_MESSAGE_LETTER_PANEL,
        TYPE_C9_MESSAGE_SUMMON_PRELOAD_LIST,
    };

    /// <summary>
    /// C9NSSAT_MAX is the count of attack kinds and stays last.
    /// </summary>
    public enum eC9_NETWORK_SEND_SERVER_ATTACK_TYPE
    {
        C9NSSAT_NONE = 0,
        C9NSSAT_NORMAL_ATTACK,
        C9NSSAT_NORMAL_RANGE_START,
        C9NSSAT_NORMAL_RANGE_ATTACK,
        C9NSSAT_ACTION_SKILL_START,
        C9NSSAT_ACTION_SKILL_ATTACK,
        C9NSSAT_USE_SKILL_1,
        C9NSSAT_USE_SKILL_2,
        C9NSSAT_USE_SKILL_3,
        C9NSSAT_MAX,
        NST_USE_ITEM = C9NSSAT_MAX + 1, // an item use sent to the server
    }
    public enum eC9_NETWORK_SEND_SERVER_TYPE
    {
        C9NSST_MOVE_PC = 0,
        C9NSST_DESTROY_PHYSICS_OBJECT,
        C9NSST_PICKUP_ITEM,
        C9NSST_SKILL_ONOFF,
        C9NSST_TRIGGER_EVENT,
        C9NSST_GMK_CHANGE_ACTION,
        C9NSST_USE_SPECIAL_ITEM,
        C9NSST_FALL_DAMAGE,
    }

    /// <summary>
    /// Steps follow the billing flow order from client SDK result through server comparison to
    /// final results; values are implicit from 0.
    /// </summary>
    public enum eBillingLog
    {
        Start = 0,
        ClientSDKSuccess, // 클라이언트 빌링SDK 결과값 성공
        ClientSDKFail, // 클라이언트 빌링SDK 결과값 실패 
        ClientTransmitServer, // 클라이언트 서버로 결과값을 전송
        ServerListInput,//서버에서 enum리스트 대입부터 처리까지
        ServerRequest,// 서버 클라이언트의 값 요청
        ServerResultFail,// 서버 클라이언트와 비교한 값중 누락이 있을때
        ServerPriceWrong, // 서버 클라이언트에서 보낸 금액과 서버의 금액이 틀릴때
        ServerPriceSame, //금액 비교를 통가한 금액
        ServerResultSuccess, // 최종결과(서버)
        ClientResultSuccess
    }

    /// <summary>
    /// Constants, not an enum, so the value can be passed and compared as a plain int.
    /// </summary>
    public static class eBillingSystemType
    {
        public const int Google = 0;
        public const int Test = 1;
    }
}
