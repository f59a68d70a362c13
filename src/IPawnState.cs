#region namespaces

using UnityEngine;

#endregion

namespace Zensator
{
    public interface IAttachment
    {
        eAttachmentType AttachmentType { get; }
        HumanBodyBones AttachmentHumanSocketBone { get; }
        string AttachmentCustomSocketName { get; }
        Transform AttachmentLink { get; }
        Transform AttachmentTransform { get; }
    };

    /// <summary>
    /// Shared state contract for pawns; HP and MaxHP are both settable, so nothing here keeps HP
    /// within MaxHP.
    /// </summary>
    public interface IPawnState
    {
        eLoadingState LoadingState { get;set; }

        float HP { get;set; }
        float MaxHP { get; set; }

        /// <summary>
        /// Read-only and separate from HP, so the implementation decides how liveness follows from
        /// health.
        /// </summary>
        bool IsLive { get; }

        float MoveSpeed { get;set; }
        float RotSpeed { get; set; }
    };

    public interface IStateOwner
    {
        void StateWillChange();
        void StateChange();
    }

    public static class JApiReturnStatus
    {
        /// <summary>
        /// Success is signalled by an empty string, so compare against OK rather than testing for
        /// null.
        /// </summary>
        public const string OK = "";
        public const string NotSupported = "NotSupported";
        public const string Error = "Error";
        public const string Wrong = "Wrong";
        public const string Invalid_ID = "Invalid_ID";
        public const string Invalid_Password = "Invalid_Password";
        public const string Invalid_2ndPassword = "Invalid_2ndPassword";
        public const string Exists = "Exists";
        public const string NotExists = "NotExists";
    }

    public enum eAttachmentType
    {
        None,
        HumanBody,
        Custom,
        Link
    }

    public enum eAttachmentTrackingMode 
    {
        None,
        InitPosition,// 초기 위치 적용
        Attach,   // 부착된 상태
        WorldTracking,//월드 타겟팅
    };

    /// <summary>
    /// Integer constants rather than an enum so the values can be sent or stored as plain ints;
    /// keep them stable once used.
    /// </summary>
    public static class eChatType
    {
        public const int Field = 0;
        public const int Friend = 1;
        public const int Party = 2;
        public const int Guild = 3;
        public const int Whisper = 4;
        public const int Channel = 5;
        public const int World = 6;
        public const int Normal = 7;
        public const int Group = 8;
        /// <summary>The chat tab that shows every line, whatever its type.</summary>
        public const int All = 9;
        public const int ChatType_GUILD = 10;
        public const int ChatType_NOTICE = 11;
        public const int System = 12;
    }

    public enum eChatUserType
    {
        Normal,
        System,
        Admin,

        /// <summary>
        /// Max marks the count of real entries and serves as an array size or loop bound; add new
        /// members above it.
        /// </summary>
        Max
    }
    
    public enum eAssetType
    {
        AddressableAsset,
        UnityResources,
        AssetBundle,
        JBinary,
        RawBinary,
        Text,
        Json,
        Xml,

        Max
    }

    public enum eEntityEventType
    {
        Global,
        Entity,
        GameObject
    };
    
    public enum eEffectPoolLevel
    {
        Stage,      // 스테이지 내 참조
        Persistence, // 영구 참조, 명시적 삭제 시에만 삭제.
        /// <summary>
        /// All and None come after Max so they stay outside the counted range of real pool levels.
        /// </summary>
        Max,
        All,
        None,
    };

    public enum eEntityEventAutoRemove
    {
        None,
        Disable,
        Destroy
    }

    public enum eHudType
    {
        Overlay2D, World3D,
        /// <summary>
        /// None sits after Max so it is excluded from the count of HUD types.
        /// </summary>
        Max,
        None
    }
    public enum eFrameEventType
    {
        Effect, // 월드에 이펙트가 생성되기 시작할 때
        Projectile, // 폰에 부착된 투사체를 월드에 날림 (공통이벤트에서 풀매니저에 대기중인 투사체로 넘어감)
        Sound, // 사운드 연출, SFX는 SoundManager에 대기중인 아이템을 오디오 소스에 붙여서 사운솔 연출
        Camera, // 카메라 연출
        Collision, // 무기 아이템의 콜리전 함수 호출, 무기아이템n(근접 무기 전용 클래스)는 콜리젼 발동 함수 리턴, PhysicsRaycastCheaker는 충돌 체크를 시작하는 함수를 리턴
        LookAtTarget, // IPrefabAttachmentInfomation(부착물 정보)의 LockTargetTransform 프로퍼티에 의해 타겟을 바라보도록 하는 연출(부착물 전용 이벤트 : NotifyAttachmentEvent함수가 처리함)
        Movement, // 스킬애니메이션에 의해 움직이는 파라메터(Diraction, Speed, Accel, Direction Change)를 가져옴으로 스킬마다 고유값이 존재합니다.
        MotionTrail, // MotionTrail Effect와 연동되어 동작합니다.
        ExecuteEvent, // 월드내 OutSide와 NotifyAttachmentEvent에서 처리합니다.
        ItemUseStart,
        ItemUseEnd,

        /// <summary>
        /// Max bounds the event types; new events must go before it to stay inside that count.
        /// </summary>
        Max
    }

    public enum eDFAnimation
    {
        None,

        Alpha,
        Scale,

        Left,
        Right,
        Top,
        Bottom,

        Jump,

        PathY,
        RotationZ,
        PunchXYZ,
        Snake
    }

    public enum eDFAnimationOption
    {
        None,
        Scale,
        Alpha,
        ScaleToScale,
        AlphaToAlpha,

        ScaleToAlpha,
        ScaleToAlphaJump,
        AlphaToPositionTop,
        Jump,
        JumpToAlpha,
        JumpToPositionTop,
        PositionTopToAlpha,
        PositionTopToScale,

        PathY,
        PathYAlphaFast,
        PathYAlphaSlow,
        RotationZ,
        PunchXYZ,
        Snake

    };

    public enum eHudBillboardType
    {
        CameraLook,
        RotationY,
        
        Max,
    }
    public enum EFF_COMMAND
    {
        EFF_CMD_START,
        EFF_CMD_STOP,
        EFF_CMD_DIE,
        EFF_CMD_DELETE
    }

    public enum EFF_ADD_TYPE
    {
        EFF_ADD_STAY,
        EFF_ADD_MOVE,
        EFF_ADD_ONCE
    }

     public enum eDFAppearPosition
    {
        None,

        RandomXYZ,
        RandomY,
        XY45,
    }

    public enum eDamageAmountType
    {
        Attack,
        Damaged,
        CriticalAttack,
        CriticalDamaged,
        Heal,
    }

    /// <summary>
    /// Explicit values let these be stored or received as ints; 0 to 3 are quarter-turn rotations
    /// and 4 and 5 are flips.
    /// </summary>
    public enum eImageOrientationType
    {
        Angle0 = 0,
        Angle90 = 1,
        Angle180 = 2,
        Angle270 = 3,

        FlipHorizontal = 4,
        FlipVerticle = 5,
    }
    
    public enum eDataInfoLoadType
    {
        UnityResource,
        File,
        Web
    };
}
