/*
 * Keeps the render-side state of one avatar component in a set of small serializable groups
 * (settings, render state, customisation, twinkle, outline, lights, effects) that most methods
 * simply read or write. On the network client, Start asks the HUD manager for a name/HP display
 * asynchronously, and Update then refreshes that display and advances any colour flash each frame,
 * once ActionScriptController exists. SetHide and SetVisible move the avatar between hidden and
 * normal stages by storing a target alpha, a fading stage and a per-time rate, always settling any
 * earlier fade first through InitRenderStage. SetCharacterCustomize turns packed network
 * customisation bytes into colours, morph values, a whole-body scale and bone-group scales.
 * UpdateVisibleLOD and updateGameInfo both use a 50-unit distance, compared as squared lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

#pragma warning disable 0649
// ReSharper disable UnassignedField.Global

namespace Zensator.Game
{
    /// <summary>
    /// Groups its state into the serializable objects declared below and held in the public fields
    /// near the end; per-frame work in Update runs only when JEngineBase.IsNetClient is true.
    /// </summary>
    public class JAvatarRenderer : JAvatarComponent
    {
        #region 설정 구조체

        /// <summary>
        /// Holds tunable per-avatar render values, and also the fade bookkeeping (target alpha,
        /// duration, rate) that SetHide and SetVisible overwrite on every call.
        /// </summary>
        [Serializable]
        public class NSetting
        {
            public float m_fRenderDistance; // PC로 부터의 가용 최대치           
            public float m_fLoadDistance;   // 리소스 최대 로드 범위
            public float m_fReleaseDistance; // 리소스 최대 해제 범위

            public bool m_bShowName;
            public bool m_bShowHp;

            /// <summary>
            /// Returned unchanged by GetCurCameraFOV.
            /// </summary>
            public float fFOV;

            public bool m_bEnableShadow;

            public float m_fSelfZBias;
            public float m_fSelfSlopeScale;

            public float m_fShadowTargetSize;
            public float m_fCameraLight;
            public bool m_bObjectLighting;

            public bool m_bAlwaysRenderSelfShadow;
            public bool m_bDisableRenderSelfShadow;


            /// <summary>
            /// Fade duration; InitRenderStage resets it to zero and only a fading SetHide or
            /// SetVisible sets it again.
            /// </summary>
            public float m_fFadingTime;
            /// <summary>
            /// Target alpha of the last requested stage: 0 after SetHide, 1 after SetVisible.
            /// InitRenderStage copies it into the current alpha to end a fade at once.
            /// </summary>
            public float m_fAlphaValue;
            /// <summary>
            /// Alpha change per unit of fade time, computed as (target - current) / duration;
            /// negative when fading out, positive when fading in.
            /// </summary>
            public float m_fFadingRate;

            public int m_nRenderBowString;

            public float m_fMotionBlurRate;

            public bool m_bTrailAction;
        }

        #endregion

        #region 정적 정보(항시 유지)

        /// <summary>
        /// Shape data kept for the avatar's lifetime; m_vecCenter is what CenterPosition returns.
        /// </summary>
        [Serializable]
        public class NStaticInfo
        {
            //! 캐릭터의 바운더티 센터, 레디우스
            public Vector3 m_vecCenter;
            public float m_fRadius;

            public long m_TeamID;

            //! 캐릭터 종류
            public int m_dwCharacterKey;
        }

        #endregion

        #region 리소스로드-관련

        /// <summary>
        /// Load flags read by the loading queries below.
        /// </summary>
        [Serializable]
        public class NResource
        {
            public bool m_bUnloadDataComplete;

            /// <summary>
            /// Starts true, so IsCompleteCharacterLoading reports true until something clears this
            /// flag.
            /// </summary>
            public bool m_bIsCompleteCharacterLoad = true;
        }

        #endregion

        #region 렌더타겟-관련

        /// <summary>
        /// Lazily filled caches: Materials fills _materials and SetRendererEnable fills _renderers,
        /// each on its first use, and neither is cleared in this class.
        /// </summary>
        [Serializable]
        public class NRenderTarget
        {
            public UnityEngine.Renderer[] _renderers;
            public UnityEngine.Material[] _materials;
        }

        /// <summary>
        /// Fade stage, alpha and visibility state driven by InitRenderStage, SetHide and
        /// SetVisible, plus damage and water flags.
        /// </summary>
        [Serializable]
        public class NRenderState
        {
            public bool _gpuInstanceActive;

            /// <summary>
            /// Stage in effect now; while a fade runs it holds the fading stage and m_TargetStage
            /// holds the stage the fade ends in.
            /// </summary>
            public C9CharacterRenderStage m_CurrentStage;
            public C9CharacterRenderStage m_TargetStage;
            public C9CharacterFadingType m_FadingType;

            public float m_fNameAlphaBlend;
            public float m_fHPAlphaBlend;
            public bool m_bVisible;
            public bool BeginDamaged;

            //! Fading 시간
            public float m_fCurrentAlphaValue;
            /// <summary>
            /// Reset to zero by InitRenderStage together with Setting.m_fFadingTime.
            /// </summary>
            public float m_fCurrentFadingTime;

            //! 수면 관련
            public float m_fSinkWaterSurfaceHeight;  // 수면 높이
            public bool m_bSinkWater;
        }

        /// <summary>
        /// Per-avatar customisation values; the array fields are allocated with fixed sizes when
        /// the object is created.
        /// </summary>
        [Serializable]
        public class NAvatarCustomizing
        {
            public Vector4 m_clSkinColor;
            public Vector4 m_clHairColor;
            public Vector4 m_clHairSpecular;
            public Vector4 m_clLipColor;
            public Vector4 m_clTattooColor;
            public Vector4 m_clEyeColor;
            public Vector3 m_clHairLenWeight;
            public Vector2 m_vecTattooPosition;
            public float m_fTattooScale;
            public int m_nTattooMapIndex;
            public int m_nSubMapIndex;
            public int m_nModel_LOD;           // 0 - 8등급 Model_LOD     

            //! 특정 액션에 의해서 변하는 스킨 및 헤어색
            public Vector4 m_vecActionSkinColor;
            public Vector4 m_vecActionHairColor;

            public float m_fActionSkinColorUsage;
            public float m_fActionHairColorUsage;

            public int m_nActionSkinColor_StartFrame;
            public int m_nActionHairColor_StartFrame;

            public int m_nActionSkinColor_EndFrame;
            public int m_nActionHairColor_EndFrame;

            /// <summary>
            /// Two rows of morph weights; the second dimension has the same size as MAX_MORPH_PART.
            /// </summary>
            public float[,] m_fTargetWeight = new float[2, 20];
            /// <summary>
            /// Written by PrevSetCharacterScale with no bounds check, so valid indices are 0 to 8.
            /// </summary>
            public float[] m_pCustomScaleGroupRate = new float[9];

            /// <summary>
            /// These four arrays have six entries each and are indexed in parallel, one index per
            /// action colour slot.
            /// </summary>
            public Vector4[] m_lstActionColor = new Vector4[6];
            public float[] m_lstActionColorUsage = new float[6];
            public int[] m_lstActionColor_StartFrame = new int[6];
            public int[] m_lstActionColor_EndFrame = new int[6];
        }

        /// <summary>
        /// Timers and captured colours for the short colour flash started by RequestTwinkleMoment
        /// and advanced by updateTwinkleMoment.
        /// </summary>
        [Serializable]
        public class NTwinkle
        {
            /// <summary>
            /// Counts down from the requested duration; at or below zero no flash is running and
            /// updateTwinkleMoment returns at once.
            /// </summary>
            public float _twinkleTimer;
            public float _twinkleDuration;

            /// <summary>
            /// Counts down from the fade duration; its ratio to _fadeDuration sets how far the
            /// colours have blended toward _twinkleColor.
            /// </summary>
            public float _fadeTimer;
            public float _fadeDuration;

            /// <summary>
            /// Main colours captured before the first flash, index-aligned with Materials; they are
            /// kept after a flash ends, so later flashes restore to the same captured colours.
            /// </summary>
            public Color[] _originColors;
            public Color _twinkleColor;

            public const string c_EmissiveColorName = "_EmissiveColor";
        }

        #endregion

        #region Effect-관련

        /// <summary>
        /// Base particles are appended by AddBaseC9ParitcleID and read back by list index in
        /// GetBaseC9ParticleID; action particles are keyed by int.
        /// </summary>
        [Serializable]
        public class NEffect
        {
            public List<ControlParticle> m_BaseC9ParticleList = new List<ControlParticle>();
            public Dictionary<int, ActionC9ParticleInfo> m_ActionC9ParticleList = new Dictionary<int, ActionC9ParticleInfo>();

            public List<int> m_vecUnloadEffect = new List<int>();
            public List<InstanceScene> m_lstInstanceScene = new List<InstanceScene>();
        }

        #endregion

        #region Outline rendering

        /// <summary>
        /// Filled by the Color overload of SetOnRenderOutline and switched off by
        /// SetOffRenderOutline.
        /// </summary>
        [Serializable]
        public class NOutline
        {
            public bool m_bRenderOutline;
            public Vector3 m_vecOutlineColor;
            public Vector3 m_vecOutlineColor2;
            public float m_fOutlineRemainTime;

            /// <summary>
            /// Set back to true each time an outline is switched on.
            /// </summary>
            public bool m_bOutLineFirstColor;
            public bool m_bOutlineAlphaBlending;
            public float m_fOutlineThickness;
        }

        #endregion

        #region SoundList 관련

        /// <summary>
        /// Pairs a clip with the name of the bone it belongs to; instances are collected in
        /// m_lstAttachSound by AddAttachSound.
        /// </summary>
        public class AttachSound
        {
            public AudioClip hSound;
            public string strBoneName;

            public AttachSound(AudioClip hSound, string pszBoneName)
            {
                this.hSound = hSound;
                this.strBoneName = pszBoneName;
            }
        }

        #endregion

        #region Light

        /// <summary>
        /// Four slots per array, indexed by light ID; SetCustomBoneLight accepts IDs below 4.
        /// </summary>
        [Serializable]
        public class NLightEffect
        {
            public bool[] m_bEnableBoneLight = new bool[4];
            public string[] m_CustomBoneLightName = new string[4];

            public C9BoneLightEvent[] m_CustomBoneLight = new C9BoneLightEvent[4];
            public C9BoneLightEvent[] m_BoneLightEvent = new C9BoneLightEvent[4];
        }

        #endregion

        #region Special Effect
        /// <summary>
        /// Plain values stored and read by the Special Effect setters and getters.
        /// </summary>
        [Serializable]
        public class NSpecialEffect
        {
            public float m_fIceRate;
            public float m_fAshRate;
            public bool m_bAnimationFreeze;
            public bool m_bRenderVelocity;
        }
        #endregion

        #region Sword trail
        /// <summary>
        /// The list has no initializer, so it is null until assigned; DeleteItemSwordTrailParam
        /// reads its Count and needs it assigned first.
        /// </summary>
        [Serializable]
        public class NSwordTrail
        {
            // 아이템의 Sword trail 정보
            public List<JDataInfo_Item.ItemSwordTrail> m_lstItemSwordTrailParamter;

        }
        #endregion

        #region 안사용함
        public Matrix4x4 matConst;

        // Pick 하기 위한 기본 정보
        public Vector3 m_vecUniquePosition;     // API 에 의해서 Pick 에서 사용하는 고유 좌표

        public float fAnimationTick;

        public float m_pCharacterModel;        // 디바이스에 생성된 캐릭터 오브젝트 [C9Model]
        /// <summary>
        /// Written by SetCharacterSceneOrder.
        /// </summary>
        public int m_nCharacterSceneOrder;      // DirectSound 에 의해서 캐릭터 Scene Order

        public char m_pParentNode;       // 장착된 도구(수집 아이템)의 부모 노드

        #endregion //안사용함

        /// <summary>
        /// Filled asynchronously by Start once the HUD exists; while it is null, updateGameInfo
        /// does nothing.
        /// </summary>
        protected JHudAvatarBaseInfo _hudAvatarInfo;

        /// <summary>
        /// Flag set and read through SetOutOfRenderRange and IsOutOfRenderRange; UpdateVisibleLOD
        /// does not consult it.
        /// </summary>
        public bool m_bOutOfRenderRange;

        /// <summary>
        /// Distance in world units beyond which UpdateVisibleLOD moves the object to layer 31; the
        /// literal 2500 in updateGameInfo equals this value squared.
        /// </summary>
        public const float MAX_RENDER_DISTANCE = 50f;
        public const int MAX_MORPH_PART = 20;

        /// <summary>
        /// Every material on this object and its children, gathered once and then reused by the
        /// twinkle and emissive colour code.
        /// </summary>
        public Material[] Materials
        {
            get
            {
                // Built at first access from every child Renderer; Distinct drops the same
                // material object seen twice. Renderer.materials hands back per-renderer material
                // instances, so colour writes affect only this avatar.
                if (RenderTarget._materials == null)
                    RenderTarget._materials = GetComponentsInChildren<Renderer>()
                        .SelectMany(r => r.materials)
                        .Distinct()
                        .ToArray();
                return RenderTarget._materials;
            }
        }

        /// <summary>
        /// The bounds centre stored in StaticInfo, not the transform position.
        /// </summary>
        public override Vector3 CenterPosition => StaticInfo.m_vecCenter;


        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Requests the overhead HUD; nothing happens off the network client or without a client
        /// field scene.
        /// </summary>
        public void Start()
        {
            if (JEngineBase.IsNetClient)
            {
                // Writes the shared root HUD setting, not a per-avatar copy, forcing its type to
                // Overlay2D before the HUD is made.
                var rootHudSetting = JGameClientRoot.Instance.HudSetting;
                rootHudSetting.HudType = eHudType.Overlay2D;

                //! 캐스팅 프로그래스 허리 높이
                var height = Avatar.WorldBound.max.y - Avatar.WorldBound.min.y;
                // Async void local function: Start returns before the HUD exists, and
                // _hudAvatarInfo is set whenever MakeHudAsync completes; Start cannot observe a
                // failure inside it.
                async void Make()
                {
                    var hud = await JEntitySingleton<JHeadUpDisplayManager>.Instance
                        .MakeHudAsync(rootHudSetting.HudType, rootHudSetting.BaseInfoPrefabName,
                            transform, height, rootHudSetting.HudRoot);

                    // A null HUD leaves _hudAvatarInfo null, which keeps updateGameInfo a no-op
                    // for this avatar.
                    if (null != hud)
                    {
                        _hudAvatarInfo = hud.GetComponent<JHudAvatarBaseInfo>();
                    }
                }

                // Without a client field scene no HUD is requested at all, and none is requested
                // later by this method.
                if (null != JFieldScene.ClientInstance)
                {
                    Make();
                }
            }
        }




        /// <summary>
        /// Per-frame refresh on the network client; both steps wait until ActionScriptController is
        /// set.
        /// </summary>
        public void Update()
        {
            if (JEngineBase.IsNetClient)
            {
                if (ActionScriptController == null)
                {
                    return; // 아직 초기화되지 않음.
                }

                var deltaTime = Time.deltaTime;

                // HUD visibility is refreshed before the colour flash advances; the two steps
                // share no state.
                updateGameInfo();
                updateTwinkleMoment(deltaTime);
            }
        }

        #region 기본 리소스 관련

        public void SetInitVelocity()
        {
        }

        public float GetCurCameraFOV()
        {
            return Setting.fFOV;
        }

        public void SetCharacterSceneOrder(int nOrder)
        {
            m_nCharacterSceneOrder = nOrder;
        }

        public void SetRenderVelocity(bool bRenderVelocity)
        {
            SpecialEffect.m_bRenderVelocity = bRenderVelocity;
        }

        /// <summary>
        /// Copies data-driven render, collision, locomotion and property settings onto this avatar;
        /// returns false when the controller is not ready yet, true after applying everything.
        /// </summary>
        public bool InitAllRenderSetting()
        {
            var nPC = ActionScriptController;

            var animator = AvatarAnimator;
            var as_ = ActionScript;
            var lo_ = AvatarLocomotionLegacy;
            var cd_ = CollisionDetector;
            // Looked up by avatar key before the controller check; its ActionScript supplies the
            // render options, camera light and weight used below.
            var di_mob = JGameDataInfoManager.FindAvatar(Avatar.AvatarKey);

            var holdW = Guid;

            // Returns before any setting is changed, so a caller can simply call again once the
            // controller exists.
            if (ActionScriptController == null)
            {
                return false;
            }

            // Scale and colours come from the data entry; the colour call passes default (0,0) for
            // the tattoo position and 1 for the tattoo scale.
            var nr = di_mob.ActionScript.RenderOption;

            // Avatar 의 Scale 정보를 설정
            AvatarAnimator.ApplyAvatarScale(di_mob);

            // 캐릭터 색 설정
            SetCharacterColor(nr.SkinColor, nr.HairColor, nr.HairSpecular, nr.LipColor, nr.TattooColor, nr.EyeColor, default, 1.0f);

            // Shadow bias and slope values are only stored into Setting here.
            SetSelfShadowZBias(di_mob.ActionScript.RenderOption.ShadowmapZbias);
            SetSelfShadowSlopeScale(di_mob.ActionScript.RenderOption.ShadowmapSlope);

            // Object lighting is cleared first and then set again for GMK characters, so the flag
            // ends true for exactly those.
            SetCameraLight(di_mob.ActionScript.Effect.CameraLight);
            UnsetObjectLighting();

            if (Avatar.IsGMKCharacter)
            {
                SetObjectLighting();
            }

            // These options come from as_, the component's own ActionScript, rather than from
            // di_mob.
            SetAlwaysRenderSelfShadow(as_.RenderOption.AlwaysRenderSelfShadow);
            SetDisableRenderSelfShadow(as_.RenderOption.DisableRenderSelfShadow);
            cd_.SetNoNxController(as_.Collision.NoNxController);
            // Foot IK is switched off for every avatar initialised here.
            cd_.SetFootIKEnable(false);

            // PositionFix follows the locomotion script, but GMK and village NPC characters are
            // forced to true whatever the script says.
            lo_.SettingBody.PositionFix = as_.Locomotion.PositionFix;
            if (di_mob.IsGMKCharacter || di_mob.IsVillageNPCCharacter)
            {
                lo_.SettingBody.PositionFix = true;
            }


            Avatar.SetInvinsible(as_.AvatarProperty.Invincible);
            Avatar.SetWeight(di_mob.ActionScript.AvatarProperty.Weight);
            // IsBigMonster is evaluated and written back into the avatar's own flag.
            Avatar.SetIsBigMonster(Avatar.IsBigMonster());

            return true;
        }

        /// <summary>
        /// Player avatars first reset their loaded custom info; then effects, instance scenes and
        /// the physics scene are released in that order, and the all-unload command is issued last.
        /// </summary>
        public void UnloadAll()
        {
            if (ObjectType == eAvatarControllerType.Player)
            {
                ActionScriptPCController.ResetLoadCustomInfo();
            }

            UnLoadEffectList();
            DeleteAllInstanceScene();

            AvatarAnimator.UnloadPhysicsScene();

            SetDataExecute(RCharacterDataExecute.RCDE_ALLUNLOAD);
        }

        public void SetDataExecute(RCharacterDataExecute CharacterDataExecute, string pSzDataExecute = "")
        {
        }

        public bool IsSendCompleteCharacterLoading()
        {
            return false;
        }

        public bool IsCompleteCharacterLoading()
        {
            return Resource.m_bIsCompleteCharacterLoad;
        }

        public void CheckLoadCompleteCharacter()
        {
        }

        public void ResetLoadCompleteCharacter()
        {
        }

        #endregion 기본 리소스 관련

        /// <summary>
        /// Delegates to the asset manager; the renderer keeps no per-item state here.
        /// </summary>
        public void UnloadItem(JItem item)
        {
            JGameAssetManager.UnloadItem(item);
        }

        #region BoneScale 관련

        public void LoadBone(string strParameter)
        {
        }

        public void UnloadBone()
        {
        }

        public void SetChangeCharacterScale(float fCharacterScale)
        {
        }

        public void SetEventFrameScale(JActionFrameEventBoneScale BoneScaleEvent)
        {
        }

        public void SetChildEventFrameScale(int nBone, Vector3 vecScale)
        {
        }

        public void UpdateEventFrameScale()
        {
        }
        #endregion

        #region Part 관련
        public void InitParts()
        {
        }

        public void ShowPartByName(string strParameter)
        {
        }

        public void ChangePart(eEquipItemSlot partsType, string partsName)
        {
        }

        /// <summary>
        /// Instantiates a copy of the mesh so the body part's SkinnedMeshRenderer gets its own Mesh
        /// rather than the passed asset; each call creates a new copy, and bodyPart must carry a
        /// SkinnedMeshRenderer.
        /// </summary>
        protected void changeSkinnedMesh(GameObject bodyPart, Mesh pMesh)
        {
            var g = Instantiate(pMesh);
            bodyPart.GetComponent<SkinnedMeshRenderer>().sharedMesh = g;
        }
        #endregion

        #region Avatar Hide 처리
        public void SetOutOfRenderRange(bool bOutOfRenderRange)
        {
            m_bOutOfRenderRange = bOutOfRenderRange;
        }

        public bool IsOutOfRenderRange()
        {
            return m_bOutOfRenderRange;
        }

        public bool IsNotUnloadCharacterScene()
        {
            return ActionScript.AvatarProperty.NotUnloadCharacterSecene;
        }

        #endregion  #region Avatar Hide 처리

        #region Avatar 정보 표시 관련

        /// <summary>
        /// These flags are only inputs; updateGameInfo also needs the local avatar within 50 units
        /// before it shows either element.
        /// </summary>
        public bool IsShowName => Setting.m_bShowName;

        public bool IsShowHp => Setting.m_bShowHp;

        /// <summary>
        /// Forwards to RenderState so the flag is stored with the other render state.
        /// </summary>
        public bool BeginDamaged
        {
            get => RenderState.BeginDamaged;
            set => RenderState.BeginDamaged = value;
        }


        /// <summary>
        /// Decides each frame whether the HUD shows this avatar's name and HP and passes both flags
        /// to the HUD component.
        /// </summary>
        private void updateGameInfo()
        {
            if (null == _hudAvatarInfo)
            {
                return;
            }

            var bShowName = false;
            var bShowHp = false;

            // With no local avatar it returns before any HUD call, so the HUD keeps whatever it
            // showed last.
            var myAvatar = JGameInstance.ClientInstance.MyAvatar;
            if (null == myAvatar)
            {
                return;
            }

            // Compares squared distance with 2500, i.e. 50 units, without a square root: at 40
            // units 1600 passes, at 60 units 3600 fails and both flags stay false.
            if ((JGameInstance.ClientInstance.MyAvatar.Position - Position)
                .sqrMagnitude < 2500)
            {
                // Observer mode hides the name but leaves the HP bar to its setting.
                bShowName = IsShowName && !AvatarStatus.IsObserverMode();
                bShowHp = IsShowHp;
            }

            // Called every frame, including with both flags false when the local avatar is out of
            // range.
            _hudAvatarInfo.SetAvatarInfo(bShowName, bShowHp);
        }
        #endregion

        #region LOD 관련

        /// <summary>
        /// Chooses the object's layer from its distance to the camera: the collision group's layer
        /// when near, layer 31 beyond MAX_RENDER_DISTANCE.
        /// </summary>
        public void UpdateVisibleLOD(Vector3 cameraPosition)
        {
            var dist = Position - cameraPosition;
            // The default layer is the numeric value of the script's collision group.
            var layer = (int) this.ActionScript.Collision.CollisionGroup;

            // Squared comparison against 2500; e.g. an offset of (30, 0, 45) gives 900 + 2025 =
            // 2925, so the object moves to layer 31.
            if (dist.sqrMagnitude > MAX_RENDER_DISTANCE * MAX_RENDER_DISTANCE)
            {
                layer = 31;
                if (layer != gameObject.layer)
                {
                    JUtil.SetLayer(gameObject, layer);
                }
            }

            // Reached in both cases; after the far branch the layer already matches, so SetLayer
            // runs at most once per call and not at all when nothing changed.
            if (layer != gameObject.layer)
            {
                JUtil.SetLayer(gameObject, layer);
            }
        }

        public void SetLOD(int nLOD)
        {
        }

        public void SetCameraCullAlpha(float fLens)
        {
        }

        #endregion

        #region Alpha blending


        /// <summary>
        /// Ends any fade at once: the current stage jumps to the target stage and the current alpha
        /// to the stored target alpha, with both fade times reset to zero. SetHide and SetVisible
        /// call it first, so each request starts from a settled state.
        /// </summary>
        public void InitRenderStage()
        {
            RenderState.m_CurrentStage = RenderState.m_TargetStage;
            RenderState.m_fCurrentAlphaValue = Setting.m_fAlphaValue;
            Setting.m_fFadingTime = 0.0f;

            RenderState.m_fCurrentFadingTime = 0.0f;
        }



        /// <summary>
        /// Moves to the hidden stage. From a visible avatar (alpha 1) with a 5-unit fade, the stage
        /// becomes fading toward HIDE and the rate is (0 - 1) / 5 = -0.2; with bFading false the
        /// alpha drops to 0 at once and the stage is HIDE.
        /// </summary>
        public void SetHide(bool bFading = true, float fFadingTime = 5.0f)
        {
            InitRenderStage();

            // Already hidden once settled, so nothing changes and the fade time passed in is
            // ignored.
            if (RenderState.m_CurrentStage == C9CharacterRenderStage.C9CRS_HIDE)
                return;

            // Target and current both become HIDE; the fading branch below then replaces the
            // current stage with the fading stage.
            RenderState.m_TargetStage = RenderState.m_CurrentStage = C9CharacterRenderStage.C9CRS_HIDE; ;
            Setting.m_fAlphaValue = 0.0f;

            // Without a fade, or with a non-positive time, the current alpha is set straight to
            // the target 0.
            if (!bFading || fFadingTime <= 0.0f)
            {
                RenderState.m_fCurrentAlphaValue = 0.0f;
            }

            if (bFading)
            {
                RenderState.m_CurrentStage = C9CharacterRenderStage.C9CRS_FADING;
                Setting.m_fFadingTime = fFadingTime;
                RenderState.m_FadingType = C9CharacterFadingType.C9FADE_OUT;
                // Rate is target alpha minus current alpha over the fade duration.
                Setting.m_fFadingRate = (Setting.m_fAlphaValue - RenderState.m_fCurrentAlphaValue) / Setting.m_fFadingTime;
            }
        }

        /// <summary>
        /// Sets only the visibility flag and leaves the fade stages alone. A call with one bool
        /// argument binds here rather than to the fading overload, because C# prefers the candidate
        /// that needs no default arguments.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            RenderState.m_bVisible = bVisible;
        }

        public bool IsVisible()
        {
            return RenderState.m_bVisible;
        }
        /// <summary>
        /// Mirror of SetHide toward the normal stage: from hidden (alpha 0) with a 2-unit fade, the
        /// rate is (1 - 0) / 2 = 0.5; a call with no arguments reaches this overload.
        /// </summary>
        public void SetVisible(bool bFading = true, float fFadingTime = 5.0f)
        {
            InitRenderStage();

            // Already in the normal stage once settled, so the request is ignored.
            if (RenderState.m_CurrentStage == C9CharacterRenderStage.C9CRS_NORMAL)
                return;

            RenderState.m_TargetStage = RenderState.m_CurrentStage = C9CharacterRenderStage.C9CRS_NORMAL; ;
            Setting.m_fAlphaValue = 1.0f;

            if (!bFading || fFadingTime <= 0.0f)
            {
                RenderState.m_fCurrentAlphaValue = 1.0f;
            }

            if (bFading)
            {
                RenderState.m_CurrentStage = C9CharacterRenderStage.C9CRS_FADING;
                Setting.m_fFadingTime = fFadingTime;
                RenderState.m_FadingType = C9CharacterFadingType.C9FADE_IN;
                Setting.m_fFadingRate = (Setting.m_fAlphaValue - RenderState.m_fCurrentAlphaValue) / Setting.m_fFadingTime;
            }
        }

        public void SetAlphaBlending(float fAlphaValue, bool bFading = true, float fFadingTime = 5.0f)
        {
        }

        public bool IsAlphablending()
        {
            return true;
        }

        public void UpdateFading()
        {
        }
        #endregion

        #region Character Customizing

        /// <summary>
        /// Converts the network customisation record into colours, tattoo placement, maps, morph
        /// values, body scale, bone-group scales and hair lengths, applying them in that order.
        /// </summary>
        public void SetCharacterCustomize(JNetData_AvatarCustomizing characterCustomInfo)
        {
            var nColorHair = JGameDataInfoManager.FindCustomHairColor(characterCustomInfo.HairColor);
            var nColorHairSp = JGameDataInfoManager.FindCustomHairSpColor(characterCustomInfo.HairColor);
            var nColorSkin = JGameDataInfoManager.FindCustomSkinColor(characterCustomInfo.SkinColor);
            var nColorTattoo = JGameDataInfoManager.FindCustomTattooColor(characterCustomInfo.TattooColor);
            var nColorLip = JGameDataInfoManager.FindCustomLipColor(characterCustomInfo.LipColor);
            // Each lookup turns a customisation index into a packed integer colour; hair specular
            // is looked up with the HairColor index as well.
            var nColorEye = JGameDataInfoManager.FindCustomEyeColor(characterCustomInfo.EyeColor);


            // Each channel byte is masked from the packed int and scaled to 0..1 for Color's float
            // constructor, which takes r, g, b, a in that order; alpha is full.
            var new_clHairColor = new Color(((nColorHair >> 16) & 0xFF) / 255f, ((nColorHair >> 8) & 0xFF) / 255f, (nColorHair & 0xFF) / 255f, 1f);
            // For example a packed 0xFF8000 gives r = 255/255 = 1, g = 128/255 ≈ 0.502 and b = 0;
            // bits above the low 24 are discarded by the masks.
            var new_clHairSpecular = new Color(((nColorHairSp >> 16) & 0xFF) / 255f, ((nColorHairSp >> 8) & 0xFF) / 255f, (nColorHairSp & 0xFF) / 255f, 1f);
            var new_clSkinColor = new Color(((nColorSkin >> 16) & 0xFF) / 255f, ((nColorSkin >> 8) & 0xFF) / 255f, (nColorSkin & 0xFF) / 255f, 1f);
            var new_clTattooColor = new Color(((nColorTattoo >> 16) & 0xFF) / 255f, ((nColorTattoo >> 8) & 0xFF) / 255f, (nColorTattoo & 0xFF) / 255f, 1f);
            var new_clLipColor = new Color(((nColorLip >> 16) & 0xFF) / 255f, ((nColorLip >> 8) & 0xFF) / 255f, (nColorLip & 0xFF) / 255f, 1f);
            var new_clEyeColor = new Color(((nColorEye >> 16) & 0xFF) / 255f, ((nColorEye >> 8) & 0xFF) / 255f, (nColorEye & 0xFF) / 255f, 1f);

            // Tattoo position bytes map 0..255 onto -1..1: 0 gives -1, 255 gives 1, 128 gives
            // about 0.004.
            var new_vecTattooPosition = new Vector2((float)characterCustomInfo.TattooPos1 / 255.0f * 2 - 1,
                (float)characterCustomInfo.TattooPos2 / 255.0f * 2 - 1);
            // Tattoo scale maps 0..255 onto 0..1.
            float new_fTattooScale = (float)characterCustomInfo.TattooScale / 255.0f;

            // Colours first, then sub map and tattoo map; ReSetCharacterMorphing is called before
            // the individual morph targets are set.
            SetCharacterColor(new_clSkinColor, new_clHairColor, new_clHairSpecular, new_clLipColor, new_clTattooColor, new_clEyeColor, new_vecTattooPosition, new_fTattooScale);

            SetCharacterSubMap(characterCustomInfo.FaceStyle2);
            SetCharacterTattooMap(characterCustomInfo.TattooStyle);

            ReSetCharacterMorphing();


            // Morph values use (byte + 1) / 256 * 2 - 1, a different mapping from the tattoo
            // position: 0 gives -0.9921875, 127 gives exactly 0 and 255 gives 1.
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_EyeSizeLeftRight, (((float)characterCustomInfo.CornerOfEye + 1f) / 256.0f * 2.0f - 1.0f));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_FaceOval, (((float)characterCustomInfo.Cheekbone + 1f) / 256.0f * 2.0f - 1.0f));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_NoseTopWidth, (((float)characterCustomInfo.Glabella + 1f) / 256.0f * 2.0f - 1.0f));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_ChinDent, (((float)characterCustomInfo.Chin + 1) / 256.0f * 2.0f - 1.0f));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_Jaw, (((float)characterCustomInfo.UpperJaw + 1.0f) / 256.0f * 2.0f - 1));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_MouthSize2, (((float)characterCustomInfo.Mouth2 + 1.0f) / 256.0f * 2.0f - 1.0f));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_MouthSize1, (((float)characterCustomInfo.Mouth1 + 1.0f) / 256.0f * 2.0f - 1.0f));

            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_NoseSize1, (((float)characterCustomInfo.Nose1 + 1.0f) / 256.0f * 2.0f - 1.0f));
            SetCharacterMorphing((int)Model.eMorphingParameters.EMP_NoseSize2, (((float)characterCustomInfo.Nose2 + 1.0f) / 256.0f * 2.0f - 1.0f));

            // 키 몸무게

            var bodyAlterRate = 0.95f +
                                ((float)characterCustomInfo.WholeScale / 255.0f * .099999964f);

            // bodyAlterRate is 0.95 + WholeScale/255 * 0.099999964, so 0 gives 0.95 and 255 about
            // 1.05; the script's base scale is multiplied by it, and the rate alone is kept in
            // m_fCustomScale.
            Avatar.SetChangeCharacterScale(NetData.ActionScript.AvatarProperty.Scale * bodyAlterRate);
            Avatar.m_fCustomScale = bodyAlterRate;

            var animator = AvatarAnimator;
            // Each bone group index is paired with the named customisation byte scaled to 0..1,
            // e.g. 255 gives 1 and 51 gives 0.2.
            animator.SetScaleBoneGroup(7, (float)characterCustomInfo.HeadScale / 255.0f); // 2011-10-27 
            animator.SetScaleBoneGroup(4, (float)characterCustomInfo.ShoulderScale / 255.0f);
            animator.SetScaleBoneGroup(6, (float)characterCustomInfo.BreastScale / 255.0f);
            animator.SetScaleBoneGroup(1, (float)characterCustomInfo.WaistScale / 255.0f);
            animator.SetScaleBoneGroup(5, (float)characterCustomInfo.ArmScale / 255.0f); // 2011-10-27 
            animator.SetScaleBoneGroup(3, (float)characterCustomInfo.LegScale / 255.0f); // 2011-10-27 
            animator.SetScaleBoneGroup(2, (float)characterCustomInfo.HandScale / 255.0f);
            animator.SetScaleBoneGroup(0, (float)characterCustomInfo.FootScale / 255.0f);
            animator.SetScaleBoneGroup(8, (float)characterCustomInfo.ClothesScale / 255.0f);
            animator.SetScaleBoneGroup(9, (float)characterCustomInfo.HairScale / 255.0f);

            // Three hair length weights, each byte scaled to 0..1.
            SetHairLenWeight(
                ((float)characterCustomInfo.HairLen / 255.0f),
                ((float)characterCustomInfo.HairLen2 / 255.0f),
                ((float)characterCustomInfo.HairLen3 / 255.0f));
        }

        public void SetCharacterMorphing(List<float> lstParameterLow, List<float> lstParameterHigh)
        {
        }

        public void SetCharacterMorphing(int nMorphtTaget, float fParameter)
        {
        }

        public void ReSetCharacterMorphing()
        {
        }

        /// <summary>
        /// Writes straight into the nine-entry array; an index outside 0..8 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void PrevSetCharacterScale(int nIndex, float fScale)
        {
            AvatarCustomizing.m_pCustomScaleGroupRate[nIndex] = fScale;
        }

        public void SetCharacterColor(Color SkinColor, Color HairColor, Color HairSpecular, Color LipColor, Color TattooColor, Color EyeColor, Vector2 vecTattooPosition, float fTattooScale)
        {
        }
        /// <summary>
        /// Two-colour shortcut: hair specular comes from the parsed HTML colour string, lip, tattoo
        /// and eye colours are white, the tattoo position is (0,0) and the scale 1.
        /// </summary>
        public void SetCharacterColor(Color SkinColor, Color HairColor)
        {
             ColorUtility.TryParseHtmlString("#7F7E83FF", out var hairSpecular);

            SetCharacterColor(SkinColor, HairColor,
                hairSpecular, Color.white, Color.white, Color.white,
                Vector2.zero, 1);
        }

        public void ColorChange_SkinColor(Vector4 vecColor, int nProgressFrame)
        {
        }

        public void ColorChange_Color(int nColorIdx, Vector4 vecColor, int nProgressFrame)
        {
        }

        public void SetCharacterSubMap(int nSubMap)
        {
        }

        public void SetCharacterTattooMap(int nTattooMap)
        {
        }

        public void ColorChange_HairColor(Vector4 vecColor, int nProgressFrame)
        {
        }

        public int GetHairRenderCheck()
        {
            return 1;
        }

        public void SetHairLenWeight(float clHairLenWeight1, float clHairLenWeight2, float clHairLenWeight3)
        {
        }
        #endregion

        #region Character GPU Instancing
        public void SetGpuInstance(bool active)
        {
        }

        public bool HasBakeGpuInstanceMotion(string motionName)
        {
            return true;
        }

        public void UpdateGpuInstanceLocation()
        {
        }
        #endregion Character GPU Instancing
        #region Charater RendererEnable
        /// <summary>
        /// Enables or disables every child renderer; the renderer list is cached on the first call,
        /// so renderers added under the object later are not toggled.
        /// </summary>
        public void SetRendererEnable(bool enable)
        {
            if (RenderTarget._renderers == null)
                RenderTarget._renderers = gameObject.GetComponentsInChildren<Renderer>();

            RenderTarget._renderers.ForEach(r => r.enabled = enable);
        }
        #endregion Charater RendererEnable
        #region Advanced Instancing Rendreing

        public void GetInstancingInfo(Matrix4x4 matWorld)
        {
        }

        public static void ClearInstancingInfo()
        {
        }

        public void FlushIntancingInfo()
        {
        }

        public void ApplyInstancingShader(Shader pShader)
        {
        }

        public void RenderInstancing()
        {
        }

        public void BeginRenderInstancing()
        {
        }

        #endregion Advanced Instancing Rendreing

        #region ShadowMap Rendering

        /// <summary>
        /// The shadow setters and getters below only store and read Setting fields.
        /// </summary>
        public void SetSelfShadowZBias(float fZBias)
        {
            Setting.m_fSelfZBias = fZBias;
        }

        public void SetSelfShadowSlopeScale(float fSlopeScale)
        {
            Setting.m_fSelfSlopeScale = fSlopeScale;
        }

        public void SetAlwaysRenderSelfShadow(bool bAlwaysRenderSelfShadow)
        {
            Setting.m_bAlwaysRenderSelfShadow = bAlwaysRenderSelfShadow;
        }

        public void SetDisableRenderSelfShadow(bool bDisableRenderSelfShadow)
        {
            Setting.m_bDisableRenderSelfShadow = bDisableRenderSelfShadow;
        }

        public float GetSelfShadowZBias()
        {
            return Setting.m_fSelfZBias;
        }

        public float GetSelfShadowSlopeScale()
        {
            return Setting.m_fSelfSlopeScale;
        }

        public float GetShadowTargetSize()
        {
            return Setting.m_fShadowTargetSize;
        }

        public void SetShadowTargetSize(float fShadowTargetSize)
        {
            Setting.m_fShadowTargetSize = fShadowTargetSize;
        }

        public void SetEnableShadow(bool bEnable)
        {
            Setting.m_bEnableShadow = bEnable;
        }

        public bool GetEnableShadow()
        {
            return Setting.m_bEnableShadow;
        }

        public bool IsCharacterRender()
        {
            return true;
        }

        public void SetCharacterColor(Color32 SkinColor, Color32 HairColor, Color32 HairSpecular, Color32 LipColor, Color32 TattooColor, Color32 EyeColor, Vector2 vecTattooPosition = default, float fTattooScale = 1.0f)
        {
        }

        public void SetRenderBowString(int nBowString)
        {
            Setting.m_nRenderBowString = nBowString;
        }

        public void CreateBowStringLine()
        {
        }

        public static Vector3 GetShadowDirection()
        {
            return new Vector3(0, 0, 0);
        }

        public int GetShadowRenderCheck()
        {
            return 0;
        }

        public void ApplyShadowShader()
        {
        }

        public void ApplySelfShadowShader()
        {
        }

        public void ApplyFrontDepthShader()
        {
        }
        #endregion

        #region EffectMap Rendering

        public void UpdateEnviromentElement()
        {

        }

        #endregion EffectMap Rendering

        #region Instancing 3D Scene rendering(C9 Particle 이 소속된 별도 Effect 밀고)

        public void AddInstanceScene(JActionFrameEventCreateObjectScene pFrameEvent)
        {
        }

        public void DeleteInstanceScene(int dwInstanceID)
        {
        }

        public void DeleteAllInstanceScene(bool bDamageDeleteInstanceOnly = false)
        {
        }
        #endregion //Instancing 3D Scene rendering(C9 Particle 이 소속된 별도 Effect 밀고)

        #region Particle 관련

        /// <summary>
        /// Appends without checking for duplicates, so the same ID can appear more than once; list
        /// order is the index that GetBaseC9ParticleID uses.
        /// </summary>
        public void AddBaseC9ParitcleID(int dwID, EFF_COMMAND eControlState)
        {
            var pControlParticle = new ControlParticle();
            pControlParticle.dwEffectID = dwID;
            pControlParticle.eCurrentCommandState = eControlState;
            Effect.m_BaseC9ParticleList.Add(pControlParticle);
        }
        public void UnLoadEffectList()
        {
        }
        public void UnloadPreloadEffect()
        {
        }

        /// <summary>
        /// Returns 0 for an index at or beyond the list count, so callers cannot tell a missing
        /// entry from a stored ID of 0.
        /// </summary>
        public int GetBaseC9ParticleID(int nIndex)
        {
            if (Effect.m_BaseC9ParticleList.Count > nIndex)
            {
                return Effect.m_BaseC9ParticleList[nIndex].dwEffectID;
            }
            return 0;
        }
        #endregion

        #region Item Effect 관련

        // 장착된 Item 들의 Effect 바인딩
        public void SetAllItemEffects()
        {
			// Only player avatars have an equipment inventory to walk.
			if (!IsPlayerObjectType)
			{
				return;
			}

            var pc = ActionScriptPCController;
            // The loop steps the enum's underlying integer, so every value from Head up to but not
            // including Max is visited.
            for (var i = eEquipItemSlot.Head; i < eEquipItemSlot.Max; ++i)
            {
                var q = (int) i;
                // A null inventory or an empty slot yields null and the slot is skipped.
                var item = pc.NetItemInventory?.GetEquipItem(i);

                // The slot's integer value is passed as the slot number together with the item
                // data and enchant level.
                if (null != item)
                    SetItemEffect(q, item.DataInfo, item.EnchantLevel);
            }
        }

        // Item 별 Effect파일 연결
        public void SetItemEffect(int nSlot, JDataInfo_Item pItem, int nEnchantLevel)
        {
        }

        public void SetItemEffect(string strParameter)
        {
        }

        public void SetItemEffectCommand(int nSlot, byte eCommand)
        {
        }

        // 현재 사용하지 않음
        public void SetEffectLightIntensity(float fStartIntensity, float fEndIntensity, int nDeltaFrame)
        {
        }

        public void UpdateEffectLightIntensity()
        {
        }

        #region Effect File List에 Effect 추가
        public void AddAttachEffect(int dwAttachEffectID)
        {
        }
        #endregion //Item Effect 관련
        #endregion //Effect 관련

        #region 단타 공격시 캔슬 효과 관련

        public void SetInitalRecovery(int nFrame)
        {
        }

        public void SetInitalRecoveryVlocity(int nFrame)
        {
        }

        public void SetCancelBonus(Vector3 vecBonus)
        {
        }

        #endregion

        internal void ResetEffectLightIntensity()
        {
        }

        public void LoadFrameEventSwordTrail()
        {
        }

        public void SetSwordTrailTraceBone()
        {
        }

        public bool SetSwordTrailParam(JActionFrameEventSwordTrail param)
        {
            return false;
        }

        public void SetSwordTrailTraceBoneIndex(int nIndex)
        {
        }

        public void SetSwordParamterBoneIndex(string strActionName, int nIndex, int nBoneIndex)
        {
        }

        public JActionFrameEventSwordTrail GetSwordTrailParam(string strActionName, int index)
        {
            return null;
        }

        public JActionFrameEventSwordTrail GetItemSwordTrailParam(int index)
        {
            return null;
        }

        public void SetSwordTrailTexture(string strActionName, int index, int nFrame, string strTextureName)
        {
        }

        public void SetSwordTrailColor(string strActionName, int index, int nFrame, Color c)
        {
        }

        public void SetSwordTrailScale(string strActionName, int index, int nFrame, float fScale)
        {
        }

        public void SetTrailLens(int nTrailLens)
        {
        }

        public void SetTrailStartEndLens(float fStartLens, float fEndLens)
        {
        }

        public int SetTrailOn(bool bTrailOn,
            string strActionName, int nIndex = 0)
        {
            return 0;
        }


        public void SetTrailAction(bool bTrailActioin)
        {
            Setting.m_bTrailAction = bTrailActioin;
        }

        public void DeleteItemSwordTrailParam(bool isRight)
        {
            for (var i = 0; i < SwordTrail.m_lstItemSwordTrailParamter.Count; ++i)
            {
            }
        }

        public void SetItemSwordTrailParam(bool isRight, int nIndex, float fStartPos, float fEndPos, int dwColor, string strTextureName)
        {
        }


        /// <summary>
        /// Swaps weapon trails: the previous item's entries are removed by its hand side first,
        /// then one entry per trail record of the new item is added; either item may be null, and
        /// items with empty lists are skipped.
        /// </summary>
        public void ReSetSwordTrailInfo(JDataInfo_Item pPrevItem, JDataInfo_Item di_item)
        {
            if (pPrevItem != null)
            {
                if (pPrevItem.lstSwordTrailInfo.Count > 0)
                {
                    DeleteItemSwordTrailParam(pPrevItem.IsRightHandWeapon);
                }
            }

            if (di_item != null)
            {
                if (di_item.lstSwordTrailInfo.Count > 0)
                {
                    var swordTrailList = di_item.lstSwordTrailInfo;
                    for (var i = 0; i < swordTrailList.Count; ++i)
                    {
                        SetItemSwordTrailParam(
                            di_item.IsRightHandWeapon, swordTrailList[i].Index, swordTrailList[i].StartPos,
                            swordTrailList[i].EndPos, swordTrailList[i].Color,
                            swordTrailList[i].Texture);
                    }
                }
            }
        }

        #region Special Effect
        /// <summary>
        /// Stores the rate as given, with no clamping.
        /// </summary>
        public void SetIceRate(float fIceRate)
        {
            SpecialEffect.m_fIceRate = fIceRate;
        }

        public float GetIceRate()
        {
            return SpecialEffect.m_fIceRate;
        }

        public void SetAshRate(float fAshRate)
        {
            SpecialEffect.m_fAshRate = fAshRate;
        }

        public void SetAnimationFreeze(bool bFreeze)
        {
            SpecialEffect.m_bAnimationFreeze = bFreeze;
        }

        public bool GetAnimationFreeze()
        {
            return SpecialEffect.m_bAnimationFreeze;
        }
        #endregion Special Effect


        #region Gear Rendering
        /// <summary>
        /// Starts or restarts a flash: both timers reset to their durations, so a new request
        /// during a running flash starts over. Original colours are captured only when none are
        /// held, so the first capture is reused for every later flash.
        /// </summary>
        public void RequestTwinkleMoment(Color c, float duration, float fadeDuration = .2f)
        {
            Twinkle._twinkleColor = c;

            Twinkle._twinkleTimer = Twinkle._twinkleDuration = duration;
            Twinkle._fadeTimer = Twinkle._fadeDuration = fadeDuration;

            if (null == Twinkle._originColors)
                saveEmissiveColors();
        }

        /// <summary>
        /// Blends each material from its captured colour toward the flash colour. With fadeDuration
        /// 0.2, after 0.05 s fadeTimer is 0.15 and lerpTime 0.25; from 0.2 s on lerpTime stays 1
        /// until the flash timer runs out.
        /// </summary>
        protected void updateTwinkleMoment(float deltaTime)
        {
            if (Twinkle._twinkleTimer <= 0)
                return;

            var lerpTime = 1 - Mathf.Clamp01(Twinkle._fadeTimer / Twinkle._fadeDuration);
            // The loop bound is the captured array's length, which matches Materials because the
            // capture was sized from the same cached array.
            for (int i = 0, iMax = Twinkle._originColors.Length; i < iMax; i++)
            {
                var pressColor = Color.Lerp(Twinkle._originColors[i], Twinkle._twinkleColor, lerpTime);

                Materials[i].color = pressColor;
                // The same blended colour is written to _SpecularColor as well as to the main
                // colour.
                Materials[i].SetColor("_SpecularColor", pressColor);
            }

            Twinkle._twinkleTimer -= deltaTime;
            Twinkle._fadeTimer -= deltaTime;

            // Restore happens on the frame the timer crosses zero; the early return at the top
            // then stops further writes.
            if (Twinkle._twinkleTimer <= 0)
                restoreEmissiveColors();
        }

        /// <summary>
        /// Sets the main colour of every cached material; a running flash overwrites it each frame,
        /// and the flash's restore puts back the captured colours.
        /// </summary>
        public void SetEmissiveColors(Color c)
        {
            Materials.ForEach(m => m.color = c);
        }

        #region Internal Utility
        /// <summary>
        /// Captures each material's main colour; if any material lacks _Color the capture is
        /// abandoned and the flash cancelled, so updateTwinkleMoment returns before touching the
        /// materials.
        /// </summary>
        private void saveEmissiveColors()
        {
            if (null == Twinkle._originColors)
                Twinkle._originColors = new Color[Materials.Length];
            for (var i = 0; i < Materials.Length; i++)
            {
                if (false == Materials[i].HasColor("_Color"))
                {
                    // The partly saved array is dropped, so a later request saves again.
                    Twinkle._originColors = null;
                    Twinkle._twinkleTimer = 0; // Cancel Twinkle
                    return;
                }

                Twinkle._originColors[i] = Materials[i].color;
            }
        }
        /// <summary>
        /// Main colours return to the captured ones, while _SpecularColor is set to white rather
        /// than to a captured value.
        /// </summary>
        private void restoreEmissiveColors()
        {
            var Loop = Materials.Length;
            for (var i = 0; i < Loop; i++)
            {
                Materials[i].color = Twinkle._originColors[i];
                Materials[i].SetColor("_SpecularColor", Color.white);
            }
        }
        #endregion

        #endregion Gear Rendering
        #region Outline rendering

        /// <summary>
        /// The alpha of vecColor is dropped, and pVecColor2 converts implicitly from Vector2 with z
        /// = 0. Each call restarts with the first colour and replaces the remaining time.
        /// </summary>
        public void SetOnRenderOutline(Color vecColor, float fRenderTime, Vector2 pVecColor2, bool bAlphaBlending, float fThickness)
        {
            Outline.m_bRenderOutline = true;
            Outline.m_vecOutlineColor = new Vector3(vecColor.r, vecColor.g, vecColor.b);
            Outline.m_fOutlineRemainTime = fRenderTime;
            Outline.m_vecOutlineColor2 = pVecColor2;
            Outline.m_bOutLineFirstColor = true;
            Outline.m_bOutlineAlphaBlending = bAlphaBlending;
            Outline.m_fOutlineThickness = fThickness;
        }

        /// <summary>
        /// Clears only the flag; colours, time and thickness stay stored until the next call that
        /// switches the outline on.
        /// </summary>
        public void SetOffRenderOutline()
        {
            Outline.m_bRenderOutline = false;
        }

        public void SetOnRenderOutline(Vector3 vecColor, 
                            Vector3 pVecColor2, 
                            float fRenderTime = 0, 
                            bool bAlphaBlending = false, 
                            float fThickness = 2.0f)
        {
        }
        #endregion

        #region SinkWater 관련

        public void SetSinkWater(bool bSink)
        {
            // Flag only; the surface height is stored separately by SetSinkWaterSurfaceHeight.
            RenderState.m_bSinkWater = bSink;
        }

        public bool IsSinkWater()
        {
            return RenderState.m_bSinkWater;
        }

        public void SetSinkWaterSurfaceHeight(float fHeight)
        {
            RenderState.m_fSinkWaterSurfaceHeight = fHeight;
        }

        public bool GetWaterSinkBasisPositionY(float fOutPositionY)
        {
            return true;
        }

        public float GetSinkWaterSurfaceHeight()
        {
            return RenderState.m_fSinkWaterSurfaceHeight;
        }

        #endregion SinkWater 관련

        #region MotionBlurRate

        public void SetMotionBlurRate(float fMotionBlurRate)
        {
            Setting.m_fMotionBlurRate = fMotionBlurRate;
        }
        #endregion

        #region 특수공격

        public void SetCameraLight(float fCameraLight)
        {
            Setting.m_fCameraLight = fCameraLight;
        }

        public void UnsetObjectLighting()
        {
            Setting.m_bObjectLighting = false;
        }

        public void SetObjectLighting()
        {
            Setting.m_bObjectLighting = true;
        }

        public void GatherLightInfomation()
        {
        }

        public void SetDynamicLight(Vector3 vecLightPosition, Vector3 vecLightColor, float fLightRange, float fLightTime)
        {
        }

        public void SetSelectLight(Vector3 vecLightColor, float fLightTime)
        {
        }

        public void ResetCharacterLight()
        {
        }

        // Customized light
        public void SetCustomBoneLight(int nLightID, C9BoneLightEvent BoneLightEvent, string strBoneName)
        {
            // Light IDs 0 to 3 fit the four-slot arrays; larger IDs are ignored without any
            // change.
            if (nLightID < 4)
            {
                LightEffect.m_bEnableBoneLight[nLightID] = true;
                LightEffect.m_CustomBoneLightName[nLightID] = strBoneName;

                // The slot's event object is created once and then reused; fields are copied, so
                // later changes to the caller's BoneLightEvent do not reach this slot.
                if (LightEffect.m_CustomBoneLight[nLightID] == null)
                    LightEffect.m_CustomBoneLight[nLightID] = new C9BoneLightEvent();
                LightEffect.m_CustomBoneLight[nLightID].StartColor = BoneLightEvent.StartColor;
                LightEffect.m_CustomBoneLight[nLightID].EndColor = BoneLightEvent.EndColor;
                // The light rate restarts at zero for every custom light set here, whatever the
                // caller's event holds.
                LightEffect.m_CustomBoneLight[nLightID].LightRate = 0.0f;
                LightEffect.m_CustomBoneLight[nLightID].AddRate = BoneLightEvent.AddRate;
                LightEffect.m_CustomBoneLight[nLightID].LocalPos = BoneLightEvent.LocalPos;
                LightEffect.m_CustomBoneLight[nLightID].LightRange = BoneLightEvent.LightRange;
            }
        }

        public bool GetObjectLighting()
        {
            return Setting.m_bObjectLighting;
        }

        public Vector3 GetLightPosition()
        {
            return new Vector3();
        }

        // Not supported listed functions below

        public void SetEventFrameBoneLight(int nLightID, C9BoneLightEvent BoneLightEvent, bool bEnable)
        {
        }

        public void SetEventFrameCustomBoneLight(int nLightID, C9BoneLightEvent BoneLightEvent)
        {
        }

        public void UpdateEventFrameBoneLight()
        {
        }

        public void SetItemEffectLightIntensity(short nSlot, float fIntensity)
        {
        }

        #endregion 특수공격
        #region 소리적용코드

        public void UpdateAttachSound()
        {
        }

        /// <summary>
        /// Appends without de-duplication, so the same clip and bone can be listed twice.
        /// </summary>
        public void AddAttachSound(AudioClip hSound, string pszBoneName)
        {
            m_lstAttachSound.Add(new AttachSound(hSound, pszBoneName));
        }
        #endregion 소리적용코드

        #region Data Structures
        // C9에서 복사해온 클래스

        public NSetting Setting = new NSetting();
        /// <summary>
        /// Each group is created with the component, so the methods above do not meet a null group
        /// object.
        /// </summary>
        public NStaticInfo StaticInfo = new NStaticInfo();
        public NResource Resource = new NResource();

        /// <summary>
        /// Shared by the Materials property and SetRendererEnable; each fills its own cache once.
        /// </summary>
        public NRenderTarget RenderTarget = new NRenderTarget();

        public NRenderState RenderState = new NRenderState();

        public NAvatarCustomizing AvatarCustomizing = new NAvatarCustomizing();

        /// <summary>
        /// Timers and captured colours read by updateTwinkleMoment each frame.
        /// </summary>
        public NTwinkle Twinkle = new NTwinkle(); // gear effect support


        /// <summary>
        /// Base particle list and action particle dictionary, both created empty with this object.
        /// </summary>
        public NEffect Effect = new NEffect();

        public NOutline Outline = new NOutline(); // rendering outline

        public List<AttachSound> m_lstAttachSound = new List<AttachSound>();

        /// <summary>
        /// Custom bone light slots filled by SetCustomBoneLight.
        /// </summary>
        public NLightEffect LightEffect = new NLightEffect(); // special attack

        public NSpecialEffect SpecialEffect = new NSpecialEffect();

        public NSwordTrail SwordTrail = new NSwordTrail();
        #endregion Data Structures

        #region 자료구조 연관

        /// <summary>
        /// Value type of NEffect's action particle dictionary.
        /// </summary>
        public class ActionC9ParticleInfo
        {
            public int uiEffectFile;            //! 애니메이션 이펙트 파일 핸들
            public int dwC9ParticleID;      //! C9Particle 아이디
            public bool bFind;                   //! 찾기 위한 데이터(임시변수)
        }

        /// <summary>
        /// Element of NEffect's base particle list, built by AddBaseC9ParitcleID with an effect ID
        /// and command state.
        /// </summary>
        public class ControlParticle
        {
            public int dwEffectID;
            public EFF_COMMAND eCurrentCommandState;
        }

        /// <summary>
        /// The instance ID comes from the frame event's ObjectID and the file name from its
        /// EndEffectFilename; the constructor reads both, so pFrameEvent must not be null.
        /// </summary>
        public class InstanceScene
        {
            public int m_dwInstanceID;
            public int m_dwEffectID;
            public string m_strEffectFilename;
            public JActionFrameEventCreateObjectScene m_pFrameEvent;

            public InstanceScene(int dwEffectID, JActionFrameEventCreateObjectScene pFrameEvent)
            {
                m_dwInstanceID = pFrameEvent.ObjectID;
                m_strEffectFilename = pFrameEvent.EndEffectFilename;
                m_dwEffectID = dwEffectID;
                m_pFrameEvent = pFrameEvent;
            }
        }
        #endregion
    }
}
#pragma warning restore 0649
// ReSharper restore UnassignedField.Global
