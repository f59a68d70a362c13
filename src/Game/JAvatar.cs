/*
 * Represents a networked game character as a pawn. It stores the avatar's network data, its skill
 * and item inventories and its quick slots. Most other state is read through entity components,
 * which are fetched or created on demand. InitNetData installs the data and moves the avatar to
 * the networked transform. Later, snapshots keep it in sync: the locally owned avatar snaps to the
 * server pose and replays unacknowledged inputs, while other avatars interpolate or snap and
 * follow the server's action chart. Quick-slot and fixed-slot calls send items and skills to the
 * item inventory or the skill controller. Team, distance and authority checks combine NetData,
 * field map info and the controller type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Many members here read through NetData or through entity components, so they throw until
    /// InitNetData has supplied net data and the components exist.
    /// </summary>
    public class JAvatar : JGamePawn
    {
        [JSerializeField]
        public JNetData_Avatar NetData
        {
            // The base field is read with an `as` cast, so the getter returns null when the stored
            // object is not a JNetData_Avatar; the setter stores any value unchecked.
            get { return _netdata_value as JNetData_Avatar; }
            set { _netdata_value = value; }
        }
        public JDataInfo_Avatar DataInfo
        {
            // Reads through NetData with no null check.
            get { return NetData.DataInfo; }
        }

        /// <summary>
        /// This default instance is replaced by the inventory passed to InitNetData.
        /// </summary>
        protected JNetData_ItemInventory _netItemInventory = new JNetData_ItemInventory();
        public JNetData_SkillInventory NetSkillInventory
        {
            get { return _netSkillInventory; }
        }
        protected JNetData_SkillInventory _netSkillInventory = new JNetData_SkillInventory();
        public JNetData_ItemInventory NetItemInventory
        {
            get { return _netItemInventory; }
        }
        //퀵슬룻 데이타
        protected JNetData_QuickSlot[] _netQuickSlots;
        /// <summary>
        /// Stays null until InitNetData receives a quick-slot array; its parameter defaults to
        /// null.
        /// </summary>
        public JNetData_QuickSlot[] NetQuickSlots
        {
            get { return _netQuickSlots; }
        }
        public JClientCamera ClientCamera;
        // Rigidbody or CharacterController (당분간 둘 다 사용 시)
        public JAvatarPhysicsBody PhysicsBody;
        public Animator animator;                               // 애니메이션 제어
        public JDebugRangeManager RangeDebugManager;    // 히트 박스 확인용
        /// <summary>
        /// 해당 스킬 슬룻 키값
        /// </summary>
        private int[] _fixedSkillSlotKeys;
        protected static float fSendPCRequestTime;
        public JGuildSystem GuildSystem;
        /// <summary>
        /// OriginRotation and OriginPosition are captured at the end of InitNetData, after
        /// OnNetDataChanged has moved the avatar to the networked transform.
        /// </summary>
        public float OriginRotation;
        public Vector3 OriginPosition;
        #region -< Key id(cId) >-
        /// <summary>
        /// 캐릭터 고유ID
        /// </summary>
        public virtual int AvatarKey => NetData.AvatarKey;
        #endregion

        #region RPCMulticast
        public void RPCMulticast_SetSummonInfo(JMESSAGE_SET_SUMMON_INFO netdata)
        {
        }
        public void RPCMulticast_SetSummonMerchnaryInfo(JMESSAGE_SET_SUMMON_MERCENARY_INFO netdata)
        {
        }
        public void RPCMulticast_SetSummonInfo(JMESSAGE_SUMMON_PRELOAD_LIST netdata)
        {
        }
        public void RPCMulticast_MessageChat(JMESSAGE_CHAT netdata)
        {
        }
        public void RPCMulticast_MessageLetterPanel(JMESSAGE_LETTER_PANEL netdata)
        {
        }
        public void RPCMulticast_PrintMessage(JMESSAGE_PRINT_MESSAGE netdata)
        {
        }
        public void RPCMulticast_MessageHerald(JMESSAGE_HERALD netdata)
        {
        }
        public void RPCMulticast_MessageChat(JMESSAGE_MISSION_RESULT netdata)
        {
        }
        public void RPCMulticast_MessageMatchUI(JMESSAGE_MATCH_UI netdata)
        {
        }
        public void RPCMulticast_SetFuryValue(int iFuryCount)
        {
        }
        public void RPCMulticast_DeadAction(long characterID, long uiActionCode = 0L)
        {
        }
        public void RPCMulticast_CheckTarget(long characterID, long targetID)
        {
        }
        public void RPCMulticast_DestroyPhysicsObject(int objectID, float fYRotatioin)
        {
        }
        public void RPCMulticast_PickPhysicsObject(long characterID, int objectID)
        {
        }
        public void RPCMulticast_SetSkillOnOff(int dwSkillID, bool bActive, bool bFailed = false)
        {
        }
        public void RPCMulticast_SetStunValue(long characterID, int iStunType, float fStunRemainTime)
        {
        }
        public void RPCMulticast_SetChangeTeamID(long characterID, long teamID)
        {
        }
        public void RPCMulticast_DeleteCharacter(long characterID, bool bExit = false)
        {
        }
        public void RPCMulticast_SetItemFlag(long ItemID, int nFlag)
        {
        }
        public void RPCMulticast_SetItemSealCount(long ItemID, int nSealCnt)
        {
        }
        public void RPCMulticast_SetItemEndDate(long ItemID, int nEndDate64)
        {
        }
        public void RPCMulticast_ChangeEquipStackItem(long characterID, int dwItemKey, int nItemCnt, byte SupplyItemType, int dwpreItemKey)
        {
        }
        public void RPCMulticast_ChangeCountStackItem(long characterID, int dwMagicItemKey, int nMagicItemCnt, int dwShootItemKey, int nShootItemCnt)
        {
        }
        public void RPCMulticast_EventObjectAction(long eventObjectId, long eventPlayerID, long uiEventAIAction, long uiPlayerAction)
        {
        }
        public void RPCMulticast_TargetDamage(long attackerId, long targetID, int iDamage)
        {
        }
        public void RPCMulticast_SetHpMp(long characterID, int iHP, int iMP, int iMaxHP, int iMaxMP)
        {
        }
        public void RPCMulticast_SetProcessTargetID(long characterID, long targetID, long processID)
        {
        }
        public void RPCMulticast_MovePosition(long characterID, Vector3 vecPos, float fDir)
        {
        }
        public void RPCMulticast_AddThreat(long characterID, long attackerID, int iThreat)
        {
        }
        public void RPCMulticast_SetCatchAction(long characterID, long attackerID, int nCatchIndex)
        {
        }
        public void RPCMulticast_SetPushPullAction(long characterID, Vector2 vecDir, float fFallVelocity, float fMoveSpeed)
        {
        }
        public void RPCMulticast_CreateItem(long uID, int ItemID, Vector3 vecPosition)
        {
        }
        public void RPCMulticast_SetAbnormal(long CharacterUID, int abnType, int dwGroup, int dwLevel, float fKeepTime, bool bSet = true)
        {
        }
        public void RPCMulticast_SetSummonInfo(long CharacterUID, int abnType, int dwGroup, int dwLevel, float fKeepTime, bool bSet = true)
        {
        }
        public void RPCMulticast_SetStancdupAction(long CharacterUID, int abnType, int dwGroup, int dwLevel, float fKeepTime, bool bSet = true)
        {
        }
        public void RPCMulticast_ThrowPhysicsObject(long characterID, Vector3 vecVecVelocity1, Vector3 vecVecVelocity2)
        {
        }
        #endregion

        public virtual eWeaponType SelectedWeapon
        {
            // Reads from the item inventory held in _netItemInventory, so the value follows
            // whatever inventory InitNetData last installed.
            get { return NetItemInventory.CurrentWeaponType; }
        }
        public virtual bool IsMyAvatar
        {
            // Compares references with the singleton PC controller, so only the avatar whose
            // controller is that instance reports true.
            get { return ActionScriptController == JAvatarActionScriptPCController.Instance; }
        }
        public virtual bool IsInitialized { get; set; }

        public long AvatarID { get { return NetData.AvatarID; } }
        public bool IsMainAvatar { get; set; }

        public static JAvatar MyAvatar
        {
            get { return JGameInstance.ClientInstance.MyAvatar; }
        }

        /// <summary>
        /// Getters that use GetOrAddEntityComponent create the component on first access. Those
        /// that use GetEntityComponent, such as PathFinder and AvatarLocomotion, never create one,
        /// and callers dereference them directly.
        /// </summary>
        public virtual JAvatarAnimator AvatarAnimator
        {
            get { return GetOrAddEntityComponent<JAvatarAnimator>(); }
        }

        public virtual JAvatarPathFinder PathFinder
        {
            get { return GetEntityComponent<JAvatarPathFinder>(); }
        }
        public virtual JAvatarItemInventory ItemInventory
        {
            get { return GetOrAddEntityComponent<JAvatarItemInventory>(); }
        }
        public virtual JSkillStateManager SkillStateManager
        {
            get { return GetOrAddEntityComponent<JSkillStateManager>(); }
        }
        public virtual JAvatarRenderer AvatarRenderer
        {
            get { return GetOrAddEntityComponent<JAvatarRenderer>(); }
        }
        public virtual JAvatarLocomotion AvatarLocomotion
        {
            get { return GetEntityComponent<JAvatarLocomotion>(); }
        }
        public virtual JGameMode GameMode
        {
            // Depends on CurrentField being set.
            get { return CurrentField.GameMode; }
        }
        public virtual JAvatarStatus AvatarStatus
        {
            get { return GetOrAddEntityComponent<JAvatarStatus>(); }
        }

        public virtual JAvatarActionScriptController ActionScriptController
        {
            get { return GetEntityComponent<JAvatarActionScriptController>(); }
        }
        public virtual JAvatarActionScriptPCController ActionScriptPCController
        {
            get { return GetEntityComponent<JAvatarActionScriptPCController>(); }
        }
        public virtual JAvatarActionScriptAIController ActionScriptAIController
        {
            get { return GetEntityComponent<JAvatarActionScriptAIController>(); }
        }
        public virtual JActionScript ActionScript
        {
            // Goes through ActionScriptController. AvatarWidth, AvatarHeight and AvatarScale use
            // this path too.
            get { return ActionScriptController.ActionScript; }
        }

        public virtual JAvatarSkillController SkillController
        {
            get { return GetEntityComponent<JAvatarSkillController>(); }
        }
        public virtual JAvatarPlayerInput_NetSnapshot PlayerInput_NetSnapshot
        {
            get { return GetEntityComponent<JAvatarPlayerInput_NetSnapshot>(); }
        }
        public virtual JUnityInput PlayerInput
        {
            get { return GetEntityComponent<JUnityInput>(); }
        }
        public JAvatarCollisionDetector CollisionDetector
        {
            get { return GetEntityComponent<JAvatarCollisionDetector>(); }
        }
        public IEnumerable<JAvatarComponent> AvatarComponents
        {
            // Filters the entity component dictionary by type each time it is enumerated; nothing
            // is cached.
            get { return EntityComponents.Values.OfType<JAvatarComponent>(); }
        }
        public virtual JDebugRangeManager DebugRangeManager
        {
            get { return RangeDebugManager; }
        }

        public virtual JAvatarPlayerController AvatarPlayerController
        {
            // These three getters `as`-cast the same PawnController, so at most one of them is
            // non-null for a given controller object.
            get { return PawnController as JAvatarPlayerController; }
        }
        public virtual JAvatarAIController AvatarAIController
        {
            get { return PawnController as JAvatarAIController; }
        }
        public virtual JAvatarRemoteController AvatarRemoteController
        {
            get { return PawnController as JAvatarRemoteController; }
        }

        public override bool IsLive
        {
            // Awake adds JAvatarStatus early, so this lookup finds the component from the start.
            get { return this.AvatarStatus.IsLive; }
        }
        public bool IsBehaviourPuppetState
        {
            // Constant false in this class. ApplyNetSnapshotInput therefore records the input and
            // updates OnGround, but skips its UpdateNetSync/Move step.
            get { return false; }
        }

        public override void Awake()
        {
            base.Awake();
            // Ensures the status component exists before anything reads IsLive or AvatarStatus.
            GetOrAddEntityComponent<JAvatarStatus>();
        }

        public override void OnEnable()
        {
            base.OnEnable();

            // Every handler here is registered with Disable auto-removal, so its lifetime matches
            // the enabled period, and OnEnable registers it again.
            RegisterGameObjectEvent<JCollisionResult>("OnAttackCollisionEnter", OnAttackCollisionEnter, eEntityEventAutoRemove.Disable);

            // When data infos are reloaded, the cached DataInfo_Avatar on NetData is cleared.
            RegisterGlobalEvent(JEvents.OnReloadDataInfo, () => NetData.DataInfo_Avatar = null, eEntityEventAutoRemove.Disable);
            RegisterEntityEvent<JFieldZoneTrigger_Portal>("OnAvatarEnterPortal", OnAvatarEnterPortal, eEntityEventAutoRemove.Disable);
            RegisterEntityEvent<JFieldZoneTrigger_Event>("OnAvatarEnterEvent", OnAvatarEnterEvent, eEntityEventAutoRemove.Disable);
        }

        public override void OnDisable()
        {
            // Clears skill-state events before base teardown. Because the getter uses GetOrAdd,
            // this also creates the component if it is missing.
            SkillStateManager?.ClearEvents();

            base.OnDisable();
        }
        /// <summary>Server Use Only (from ServerSystem packets)</summary>
        public void InitNetData(JNetData_Avatar netAvatar, JNetData_SkillInventory skillInventory, JNetData_ItemInventory itemInventory, JNetData_QuickSlot[] netQuickSlots = null)
        {
            // The inventories are assigned before SetNetData and OnNetDataChanged, so handlers of
            // OnAvatarNetDataChanged already see the new inventories and quick slots.
            _netSkillInventory = skillInventory;
            _netItemInventory = itemInventory;
            _netQuickSlots = netQuickSlots;

            SetNetData(netAvatar);
            OnNetDataChanged();

            JEventHandler.ExecuteEvent(this, "OnAvatarNetDataChanged");

            // Captured last, so the origin is the NetData position applied by OnNetDataChanged,
            // not the pose before initialisation.
            OriginPosition = Position;
            OriginRotation = RotationY;
        }
        public override void OnNetDataChanged()
        {
            if (NetData != null)
            {
                // Copies the networked transform onto the pawn, and re-keys the entity only when
                // the Guid differs. The base handler runs after these updates.
                Position = NetData.Position;
                Rotation = NetData.Rotation;

                if (NetData.Guid != Guid)
                {
                    ResetGuid(NetData.Guid);
                }
            }
            base.OnNetDataChanged();
        }

        public override void Destroy()
        {
            // After base teardown, the pawn is removed from its field, if any.
            base.Destroy();

            CurrentField?.RemovePawn(this);

            // Only on the server, and only for player-controlled avatars, is the owning user
            // destroyed together with the avatar.
            if (IsPlayerControllerType && JEngineBase.IsNetServer)
            {
                OwnerUser.Destroy();
            }

            if (PhysicsBody != null)
            {
                // The physics body lives on its own GameObject, so it is destroyed explicitly.
                Destroy(PhysicsBody.gameObject);
            }
        }
        public virtual void OnActionScriptInit()
        {
            // Every avatar component is notified first, then the action script controller.
            AvatarComponents.ForEach(ec => ec.OnActionScriptInit());

            ActionScriptController?.OnActionScriptInit();
        }
        /// <summary>
        /// 캐릭터 대기 초기화
        /// </summary>
        /// <param name="bFocusCharacterScene">새로운 대기로 변경시 캐릭터 포커스</param>
        /// <param name="netSendMessage"></param>
        /// <returns></returns>
        public bool ChangeBaseActionChart(bool bFocusCharacterScene = false, bool netSendMessage = true,bool bNeedFastLoad = false)
        {
            var controller = ActionScriptController;
            if (controller.ControllerType == eAvatarControllerType.Player)
            {
                // WAIT is used, and the current chart is kept only when no WAIT chart is found.
                // Controllers that are not players return false and change nothing.
                var actionChart = controller.FindActionChart("WAIT") ?? controller.ActiveActionChart;
                // The current animation is marked as ended and the ride flag is cleared before the
                // chart switch.
                AvatarAnimator.m_AnimationInfo.m_bAnimationEnd = true;
                // This is a substring test, so any weapon type name containing "BOW" makes the
                // renderer set the bow string.
                if (controller.ActionScript.Weapon.StrActiveWeaponType.Contains("BOW"))
                {
                    AvatarRenderer.SetRenderBowString(1);
                }
                SetCanRideMonster(false);
                // The switch uses the chart's name and forwards netSendMessage.
                controller.ChangeActionChart(actionChart.Name, netSendMessage);
                return true;
            }
            return false;
        }

        public void UnloadControlScene()
        {
            AvatarRenderer.UnloadAll();
        }

        public virtual void Update()
        {
            // _netMoveInterpolation is created in ApplyNetSnapshot for avatars that are not the
            // local one. When it exists and is not driving the transform directly, its pose is
            // pushed into locomotion every frame.
            if (_netMoveInterpolation != null && !_netMoveInterpolation.UsingDirectTransform)
            {
                AvatarLocomotion.SetPositionAndRotation(_netMoveInterpolation.Position, _netMoveInterpolation.Rotation, false);
            }
        }

        public virtual void FixedUpdate()
        {
            // Does nothing unless network sync events are enabled.
            if (JEngineBase.IsNetSyncEvent == false)
                return;
            float fFixedDeltaTime = Time.fixedDeltaTime;
            /// 서버 RP(Replication):
            /// Authority(권한)
            if (NetRole >= eNetRole.LocalAuthority)
            {
                ActionScriptController.UpdateNetSync(fFixedDeltaTime);
                // On clients, locomotion is also stepped with zero movement input for the same
                // fixed delta.
                if (JEngineBase.IsNetClient)
                    AvatarLocomotion.Move(0, 0, 0, fFixedDeltaTime);
            }
        }

        public void OnAttackCollisionEnter(JCollisionResult col_result)
        {
            Debug.Log("[Avatar]" + "OnAttackCollisionEnter");
            var targetAvatar = col_result.TargetAvatar;
            // Collisions without a target avatar are ignored.
            if (null == targetAvatar)
                return;

            var skill = SkillStateManager?.CurrentSkill;
        }

        public void OnAvatarEnterPortal(JFieldZoneTrigger_Portal portal)
        {
            Debug.Log("[Avatar]" + "OnAvatarEnterPortal:" + portal.FieldName);
            // The portal object is deactivated before field entry starts, and the entry task is
            // handed to WrapErrors rather than awaited, so the handler returns at once.
            portal.gameObject.SetActive(false);
            JGameNetClient.EnterFieldAsync(portal.FieldName).WrapErrors();
        }

        public void OnAvatarEnterEvent(JFieldZoneTrigger_Event eventZone)
        {
            Debug.Log("[Avatar]" + $"OnAvatarEnterEvent" + eventZone.Name);
        }

        private void OnDeath(Vector3 position, Vector3 force, GameObject attacker)
        {
            if (AvatarAnimator == null)
            {
                return;
            }
        }

        public virtual void OnRespawn()
        {
        }

        public void ApplyParams()
        {
        }

        /// <summary>
        /// Neutrality always matches. Alliance needs equal ids and Enemy needs different ids; for
        /// example, teams 3 and 3 give true for Alliance and false for Enemy. Any other
        /// relationship value returns false.
        /// </summary>
        public static bool CheckTeamType(eAvatarTeamRelationship team_type, int teamId1, int teamId2)
        {
            if (team_type == eAvatarTeamRelationship.Neutrality)
            {
                return true;
            }
            if (team_type == eAvatarTeamRelationship.Alliance)
            {
                return teamId1 == teamId2;
            }
            if (team_type == eAvatarTeamRelationship.Enemy)
            {
                return teamId1 != teamId2;
            }
            return false;
        }
        public bool IsEnemy(JAvatar target)
        {
            // Uses the TeamId property, not m_TeamID or NetData.TeamID as read by GetTeamID and
            // GetTeam.
            return CheckTeamType(eAvatarTeamRelationship.Enemy, this.TeamId, target.TeamId);
        }
        public virtual float DistanceXZ(JAvatar target)
        {
            // The distance is measured in the XZ plane only, so height differences do not count.
            float distance = JUtil.DistanceXZ(Position, target.Position);
            // This subtracts the sum of the widths. Example: centres 5 apart, target width 2,
            // own width 1 gives 2. The result is clamped at 0 when this
            // would go negative.
            distance -= target.AvatarWidth + this.AvatarWidth;
            if (distance < 0.0f)
            {
                distance = 0.0f;
            }

            return distance;
        }
        public virtual float GetAngle(JAvatar target)
        {
            // Measures the angle between the two avatars' forward directions, not the direction
            // from this avatar to the target.
            float angle = JUtil.Angle360(this.ForwardDirection, target.ForwardDirection);
            return angle;
        }

        /// <summary>
        /// 0~9 까지 값이 온다. 이슨 퀵슬롯 which 번호를 참고하라
        /// </summary>
        public bool TryUseQuickSlot(int slotIndex)
        {
            //허브에서는 공격액션을 못한다.
            bool bCanAttackMap = (CurrentField.DataInfoMap != null && !CurrentField.DataInfoMap.IsMapTypeNotAttackAction());
            // slotIndex must lie within NetQuickSlots, and InitNetData must have supplied the
            // array; otherwise the indexer throws.
            var qslot = this.NetQuickSlots[slotIndex];
            if (qslot == null)
                return false;
            var slotData = qslot.SlotElement;
            if (slotData == null)
                return false;
            // bCanAttackMap is passed on rather than used to block the call; it is false when the
            // field has no map info or the map forbids attacks. A slot type other than Item or
            // Skill, or an element of the wrong type, returns false.
            switch (qslot.SlotElementType)
            {
                case eInvenSlotType.Item:
                    if (slotData is JNetData_Item netItem)
                    {
                        return ItemInventory.TryUseItem(netItem, bCanAttackMap);
                    }
                    break;
                case eInvenSlotType.Skill:
                    if (slotData is JNetData_Skill netSkill)
                    {
                        return SkillController.TryUseSkill(netSkill, bCanAttackMap);
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// 장기기술 사용
        /// </summary>
        public bool TryUseSkillSky(int skillKey)
        {
            // An unknown key returns false. A found skill is always tried with attacks allowed,
            // unlike the quick-slot path, which uses the map check.
            var netSkill = NetSkillInventory.FindSkillByKey(skillKey);
            return netSkill != null ? SkillController.TryUseSkill(netSkill, true) : false;
        }

        public void SetFixedSkillSlots(int[] fixedSkillSlotKeys)
        {
            // The caller's array is stored by reference, so later edits to that array change which
            // keys the slots use.
            _fixedSkillSlotKeys = fixedSkillSlotKeys;
        }

        public bool TryUseFixedSkillSlot(int skillIndex)
        {
            // SetFixedSkillSlots must be called first; the index maps to a skill key, which then
            // takes the TryUseSkillSky path.
            var skillKey = _fixedSkillSlotKeys.Get(skillIndex);
            return TryUseSkillSky(skillKey);
        }

        public bool ReuseAvatar(JNetData_Avatar netAvatar, bool reuseAsset, int flagMask)
        {
            // Reuse happens only in network mode when reuseAsset is true. Every other case
            // destroys the avatar by its current AvatarID and returns false.
            if (JEngineBase.IsNetworkMode)
            {
                if (reuseAsset)
                {
                    this.gameObject.SetActive(true);

                    // Only the pose, the character flags and the start chart come from netAvatar;
                    // NetData itself is not replaced here.
                    this.Position = netAvatar.Position;
                    this.RotationY = netAvatar.RotationY;

                    AvatarStatus.SetCharacterFlag(flagMask);
                    AvatarStatus.SetExit(false);

                    // If no chart has the StartActionName, the current chart is kept, and the call
                    // still returns true.
                    var enterChart = ActionScriptController.FindActionChart(netAvatar.StartActionName);
                    if (enterChart != null)
                    {
                        ActionScriptController.ChangeActionChart(enterChart, true);
                    }
                    return true;
                }
                else
                {
                    JGameAssetManager.DestroyAvatar(AvatarID);
                }
            }
            else
            {
                JGameAssetManager.DestroyAvatar(AvatarID);
            }
            return false;
        }

        public static void LogWriteFormat(string log, params object[] args)
        {
            // Forwards to JLogger.WriteFormat with the same format arguments.
            JLogger.WriteFormat(log, args);
        }

        public static void LogWriteFormat(int logType, string log, params object[] args)
        {
            JLogger.WriteFormat(log, args);
        }

        /// <summary>
        /// bAttackGMK == false 의 경우 GMK전용 Target이 아닌 경우 실패.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="attackTargetType"></param>
        /// <param name="bAttackGMK"></param>
        /// <returns></returns>
        public bool IsAttackable(JAvatar target, eActionTargetType attackTargetType, bool bAttackGMK = false)
        {
            // Delegates to the controllers of both avatars, so both avatars need an action script
            // controller.
            return ActionScriptController.IsAttackable(target.ActionScriptController, attackTargetType, bAttackGMK);
        }

        /// <summary>
        /// On the server, the client's camera pose from the input is copied and stepped by the
        /// input's DeltaTime. On a client, applyReconciliation also calls this method to replay
        /// pending inputs, and then the camera branch is skipped.
        /// </summary>
        public override void ApplyNetSnapshotInput(JNetData_NetSnapshotInput netSyncInput)
        {
            // server recvInput > server update camera
            if (JEngineBase.IsNetServer)
            {
                ClientCamera.Position = netSyncInput.CameraPosition;
                ClientCamera.Rotation = netSyncInput.CameraRotation;
                ClientCamera.m_MouseKeyboardData.m_fRotationYAxis = netSyncInput.CameraRotationYAxis;
                ClientCamera.m_MouseKeyboardData.m_fAddRotationXAxis = netSyncInput.CameraAddRotationXAxis;
                ClientCamera.UpdateCamera(netSyncInput.DeltaTime);
            }

            //apply current input
            PlayerInput_NetSnapshot.SetCurrentNetSyncInput(netSyncInput);

            //anim state check
            if (IsBehaviourPuppetState)
            {
                ActionScriptController.UpdateNetSync(netSyncInput.DeltaTime);
                AvatarLocomotion.Move(0, 0, 0, netSyncInput.DeltaTime);
            }
            AvatarAnimator.SetBool("OnGround", AvatarLocomotion.IsGround);
        }

        public override JNetData_NetSnapshotGamePawn GetNetSnapshotState()
        {
            var netSnapshot = base.GetNetSnapshotState();
            // Adds the active chart's hash code to the base snapshot; ApplyNetSnapshot on
            // receiving avatars that are not the local one looks up the chart by this code.
            netSnapshot.ActionCode = ActionScriptController.ActiveActionChart.Hashcode;
            return netSnapshot;
        }

        public override void ApplyNetSnapshot(JNetData_NetSnapshotGamePawn netSnapshot)
        {
            var modeSetting = JEngineRoot.Instance.NetworkSnapshotModeSetting;

            // The local avatar snaps to the server pose and then reconciles. Other avatars also
            // adopt the server's action chart.
            if (IsMyAvatar)
            {
                AvatarLocomotion.SetPosition(netSnapshot.Position);
                AvatarLocomotion.SetRotation(netSnapshot.Rotation);
                applyReconciliation(netSnapshot);
            }
            else
            {
                if (modeSetting.UsingEntityInterpolation)
                {
                    // The interpolator is created lazily, once, and then reused for later
                    // snapshots; Update reads its pose each frame.
                    if (_netMoveInterpolation == null)
                    {
                        _netMoveInterpolation = JNetMoveInterpolation.Make(this.gameObject, JNetMoveInterpolation.eInterpolationType.Time, JNetMoveInterpolation.eRotationType.Quaternion);
                    }
                    _netMoveInterpolation.SetSyncTransform(netSnapshot.Position, netSnapshot.Rotation);
                }
                else
                {
                    AvatarLocomotion.SetPosition(netSnapshot.Position);
                    AvatarLocomotion.SetRotation(netSnapshot.Rotation);
                }

                var actionChart = ActionScriptController.FindActionChart(netSnapshot.ActionCode);
                if ( actionChart != null)
                {
                    // The chart is changed with false as the second argument, whereas ReuseAvatar
                    // passes true.
                    ActionScriptController.ChangeActionChart(actionChart, false);
                }
            }
        }

        private void applyReconciliation(JNetData_NetSnapshotGamePawn netSnapshot)
        {
            var modeSetting = JEngineRoot.Instance.NetworkSnapshotModeSetting;
            var pendingInputs = PlayerInput_NetSnapshot.NetPendingInputs;

            // With no pending inputs the method returns early, so the camera update at the end
            // does not run either.
            if (pendingInputs.Count <= 0)
                return;

            // Acknowledged inputs are the pending entries up to and including the last whose
            // sequence number is at most the snapshot's LastProcessedInput. Example: pending
            // sequences 5,6,7,8 with LastProcessedInput 6 gives index 1, so 5 and 6 are dropped
            // and 7,8 stay.
            var processedInputIndex = pendingInputs.FindLastIndex(input => input.InputSequenceNumber <= netSnapshot.LastProcessedInput);
            if (processedInputIndex >= 0)
            {
                // The removed count is index + 1, so the last matching input is removed with the
                // ones before it. If every input is newer than LastProcessedInput, nothing is removed and
                // every pending input is replayed.
                pendingInputs.RemoveRange(0, processedInputIndex + 1);
                // The send index is shifted by the same count, so it still points at the same
                // entry after the list shrinks. For example, an index of 3 with two inputs removed
                // becomes 1.
                PlayerInput_NetSnapshot.NetSendingInputIndex -= (processedInputIndex + 1);
                //네트워크에서 마지막 까지 마친 데이터.
            }

            // Unacknowledged inputs are replayed only when server reconciliation is enabled;
            // otherwise the server pose applied by ApplyNetSnapshot stands.
            if (modeSetting.UsingServerReconciliation)
            {
                foreach (var unProcessedInput in pendingInputs)
                {
                    ApplyNetSnapshotInput(unProcessedInput);
                }
            }
            ClientCamera.UpdateCamera(Time.deltaTime);
        }

        public eAvatarControllerType ControllerType
        {
            // The player and AI checks below read the controller type from NetData, so they need
            // net data.
            get { return NetData.ControllerType; }
        }
        public bool IsPlayerControllerType
        {
            get { return ControllerType == eAvatarControllerType.Player; }
        }
        public bool IsAIControllerType
        {
            get { return ControllerType == eAvatarControllerType.AI; }
        }

        public bool AnimationFreeze
        {
            get { return _animationFreeze; }
            set { _animationFreeze = value; }
        }
        protected bool _animationFreeze;
        public List<C9PhysicsBoneActor> m_lstBoneActor;
        #region IBoneActorMutable Members
        public List<C9PhysicsBoneActor> GetPhysicsBoneActorList()
        {
            // Returns the list itself, not a copy.
            return m_lstBoneActor;
        }
        #endregion IBoneActorMutable Members


        #region IBoneActor Members
        /// <summary>
        /// scale 이전의 원래 사이즈. 실제 사이즈에 대해서는 AvatarHeight 참조.
        /// </summary>
        public float AvatarWidth
        {
            // Multiplies the property width by both the property scale and m_fCustomScale. For
            // example, width 0.5, scale 2 and custom scale 1.5 give 1.5. DistanceXZ subtracts this
            // value.
            get { return ActionScript.AvatarProperty.Width * ActionScript.AvatarProperty.Scale * m_fCustomScale; }
        }

        /// <summary>
        /// scale 이전의 원래 사이즈. 실제 사이즈에 대해서는 AvatarHeight 참조.
        /// </summary>
        public float AvatarHeight
        {
            get { return ActionScript.AvatarProperty.Height * ActionScript.AvatarProperty.Scale * m_fCustomScale; }
        }

        public float AvatarScale
        {
            // Returns only the action-script property scale; m_fCustomScale is not included.
            get { return ActionScript.AvatarProperty.Scale; }
        }
        #endregion IBoneActor Members

        /// <summary>
        /// Reads the class data info's key through NetData.
        /// </summary>
        public int AvatarClassKey { get { return NetData.DataInfo_AvatarClass.Key; } }
        /// <summary>
        ///  캐릭터 종류별 판단법 지정 및 추가
        /// </summary>
        public bool IsPCCharacter { get { return NetData.DataInfo.IsPCCharacter; } }
        /// <summary>
        /// Each of these flags forwards to NetData.DataInfo, so they all need net data and its data
        /// info.
        /// </summary>
        public bool IsNPCCharacter { get { return NetData.DataInfo.IsNPCCharacter; } }
        public bool IsVillageNPCCharacter { get { return NetData.DataInfo.IsVillageNPCCharacter; } }
        public bool IsShrineCharacter { get { return NetData.DataInfo.IsShrineCharacter; } }
        public bool IsGMKCharacter { get { return NetData.DataInfo.IsGMKCharacter; } }
        public bool IsMonsterCharacter { get { return NetData.DataInfo.IsMonsterCharacter; } }
        public bool IsMonsterBossCharacter { get { return NetData.DataInfo.IsMonsterBossCharacter; } }
        public bool IsChestCharacter { get { return NetData.DataInfo.IsChestCharacter; } }
        public bool IsGMKNormalCharacter { get { return NetData.DataInfo.IsGMKNormalCharacter; } }
        public bool IsGMKTrapCharacter { get { return NetData.DataInfo.IsGMKTrapCharacter; } }
        public bool IsArtisanTool { get { return NetData.DataInfo.IsArtisanTool; } }
        public bool IsMailBox { get { return NetData.DataInfo.IsMailBox; } }
        public bool IsEventCharacter { get { return NetData.DataInfo.IsEventCharacter; } }




        public string _avatarName = null;
        /// <summary>
        /// A plain wrapper around the public _avatarName field, which starts as null.
        /// </summary>
        public string AvatarName
        {
            get { return _avatarName; }
            set { _avatarName = value; }
        }

        //외형교환 

        public int m_dwLegendKey = 0;
        /// <summary>
        /// The exchange properties only wrap public fields, so writing the field or the property
        /// has the same effect.
        /// </summary>
        public int ExchangeLegendKey
        {
            get { return this.m_dwLegendKey; }
            set { this.m_dwLegendKey = value; }
        }
        public string m_strLegendDisplayName;
        public string ExchangeLegendName
        {
            get { return this.m_strLegendDisplayName; }
            set { this.m_strLegendDisplayName = value; }
        }

        public int m_nLadderScore;
        public int ExchangeLadderScore
        {
            get { return this.m_nLadderScore; }
            set { this.m_nLadderScore = value; }
        }
        public string m_strLadderRankName;
        public string ExchangeLadderRankName
        {
            get { return this.m_strLadderRankName; }
            set { this.m_strLadderRankName = value; }
        }

        #region PoolAPI
        /// <summary>
        /// m_TeamID is separate from NetData.TeamID: SetTeam and GetTeam use the net data, while
        /// SetTeamID and GetTeamID use this field.
        /// </summary>
        public long m_ParentID = 0;
        public List<long> m_lstChildID;
        public long m_TeamID = 0;
        public void SetTeam(int teamID)
        {
            NetData.TeamID = teamID;
        }
        public long GetTeam()
        {
            return NetData.TeamID;
        }
        //아군의 자식리스트를 가지고 있을 것을 생각하
        //자기 자식(Child) 아군의 리스트를 가지고 있자.
        public void AddChildAvatar(List<long> lstChildID)
        {
            // Replaces the contents rather than the list: it clears, then copies element by
            // element, so the caller's list is not kept. m_lstChildID must already be assigned.
            m_lstChildID.Clear();
            for (int i = 0; i < lstChildID.Count; i++)
            {
                m_lstChildID.Add(lstChildID[i]);
            }
        }
        public void AddChildAvatar(long childID)
        {
            // Appends without a duplicate check, so the same id can be listed more than once.
            m_lstChildID.Add(childID);
        }
        public List<long> GetChildID()
        {
            // Returns the internal list, so callers can change it.
            return m_lstChildID;
        }
        public void DeleteChildID(long childID)
        {

        }
        public void SetParentID(long ParentID)
        {
            this.m_ParentID = ParentID;
        }
        public long GetParentID()
        {
            return m_ParentID;
        }
        public bool HasControlAuthority
        {
            get {
                // Offline play and the server always have authority. A client also has it for a
                // village NPC on a map type that forbids attacks. Otherwise, a player avatar needs
                // the local PC controller and an AI avatar needs a role of at least
                // LocalAuthority. Any other controller type gets false.
                if (JEngineBase.IsNetworkMode == false || JEngineBase.IsNetServer)
                {
                    return true;
                }

                // DataInfoMap is null-checked here, as in TryUseQuickSlot.
                if (IsVillageNPCCharacter && CurrentField != null && CurrentField.DataInfoMap != null && CurrentField.DataInfoMap.IsMapTypeNotAttackAction())
                {
                    return true;
                }
                if (ControllerType == eAvatarControllerType.Player)
                {
                    return ActionScriptPCController == JAvatarActionScriptPCController.Instance;
                }
                else if (ControllerType == eAvatarControllerType.AI)
                {
                    return NetRole >= eNetRole.LocalAuthority;
                }
                return false;
            }
        }
        /// <summary>
        /// BoundRadius returns this value, which defaults to 0.9.
        /// </summary>
        protected float m_fRadius = 0.9f;
        protected float m_fCharacterScale = 1.0f;
        protected Vector2 m_CharacterSize = new Vector2(0.5f, 1.8f); //캐릭터 오브젝트 콜라이더 크기
        protected Vector2 m_CharacterRenderSize = new Vector2(0.5f, 1.8f);
        public void SetCharacterRadius(Vector3 vecSize)
        {
            // Stores the vector's length, not one of its components. For example, (0.3, 0.4, 0)
            // gives 0.5.
            this.m_fRadius = vecSize.magnitude;
        }
        public void SetCharacterSize(Vector2 vSize)
        {
            m_CharacterSize = vSize;
        }

        public void SetCharacterRenderSize(Vector2 vSize)
        {
            m_CharacterRenderSize = vSize;
        }

        public void SetCharacterScale(float fCharacterScale)
        {
            this.m_fCharacterScale = fCharacterScale;
        }

        /// <summary>
        /// These are plain flags, each written by its setter below. ChangeBaseActionChart clears
        /// m_bIsRideMonster through SetCanRideMonster.
        /// </summary>
        public bool m_bUsed = true;
        public bool m_bIsBigMonster = false;
        public bool m_bInvinsible = false;
        public float m_fWeight;
        public bool m_bIsRideMonster = false;
        public bool m_bRenderedCharacter = false;
        public long m_CharacterID = 0;
        public void SetIsBigMonster( bool bIsBigMonster )
        {
            m_bIsBigMonster = bIsBigMonster;
        }
        public void SetInvinsible( bool bInvinsible )
        {
            m_bInvinsible = bInvinsible;
        }
        public void SetWeight( float fWeigit )
        {
            m_fWeight = fWeigit;
        }
        public void SetCanRideMonster( bool bIsRideMonster )
        {
            m_bIsRideMonster = bIsRideMonster;
        }

        public Vector2 GetCharacterSize()
        {
            return m_CharacterSize;
        }
        public Vector2 GetCharacterRenderSize()
        {
            return m_CharacterRenderSize;
        }


        /// <summary>
        /// Returns m_fRadius as set by SetCharacterRadius, not a size derived from scale or width.
        /// </summary>
        public override float BoundRadius
        {
            get
            {
                return this.m_fRadius;
            }
        }
        public  bool IsUse()
        {
            return this.m_bUsed;
        }
        public long GetTeamID()
        {
            return this.m_TeamID;
        }
        /// <summary>
        /// Writes only m_TeamID; NetData.TeamID and the TeamId used by IsEnemy are left unchanged.
        /// </summary>
        public void SetTeamID(long TeamID)
        {
            this.m_TeamID = TeamID;
        }
        public bool IsRenderedCharacter()
        {
            return m_bRenderedCharacter;
        }
        public float GetCharacterScale()
        {
            return m_fCharacterScale;
        }

        public void SetChangeCharacterScale(float fCharacterScale)
        {
        }

        /// <summary>
        /// A multiplier applied in AvatarWidth and AvatarHeight; it defaults to 1.
        /// </summary>
        public float m_fCustomScale = 1.0f;
        public void PrevSetCharacterScale(int nIndex, float fScale)
        {
        }
        public bool IsInvinsible()
        {
            return m_bInvinsible;
        }
        public  float GetWeight()
        {
            return this.m_fWeight;
        }
        public bool IsBigMonster()
        {            
            // Reads AvatarProperty.IsBigMonster from the action script; the m_bIsBigMonster field
            // written by SetIsBigMonster is a separate value.
            return ActionScriptController.ActionScript.AvatarProperty.IsBigMonster;
        }

        #endregion
    }
}
