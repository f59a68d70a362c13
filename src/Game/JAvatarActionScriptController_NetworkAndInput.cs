/*
 * Keeps an avatar's position in step with the network and holds the avatar's grab, trigger,
 * equipment, climb and debug helpers. Each frame, updateAction_NetworkInterpolation steers the
 * avatar toward NetworkData.m_vecNextInterpolPosition while m_bControlPlayerInterpolationPos is
 * set. SendNetworkPosAndRotInfo, on the side with control authority, throttles outgoing
 * SyncTransform messages through NetSendPosition and NetSendMessage. Both methods share the
 * NetworkData timers, flags and last-sent values, and InitNetworkInterpolationPos resets them. The
 * grab methods link grabber and grabbed avatars through the IDs in ActionGrab, which UpdateGrab
 * keeps consistent. Event handlers registered in OnEnable queue event names into _receiveEvents.
 */
using DG.Tweening;
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
    public partial class JAvatarActionScriptController : JPawnController
    {
        /// <summary>
        /// Corrects the avatar toward the network target while the correction flag is set, the
        /// avatar is not held by a grabber and a chart is active. The chart's movement settings
        /// choose one of several strategies. The correction ends when the flag is cleared.
        /// Otherwise, an avatar without authority that sits still is snapped to the target after a
        /// short countdown.
        /// </summary>
        protected void updateAction_NetworkInterpolation()
        {
            // Position is refreshed first, so the equality tests below compare against this
            // frame's avatar position.
            Position = Avatar.Position;
            if (NetworkData.m_bControlPlayerInterpolationPos && ActionGrab.SourceAvatarID == 0L && ActiveActionChart != null)
            {
                var bSetPosition = false;
                // Ride charts and damage states move the avatar themselves, so the position is not
                // written here. bSetPosition is still set so that the generic stepping below is
                // skipped. The correction only ends once the chart is back to the base chart.
                if (ActiveActionChart.IsActionAttr(eActionAttributeMask.Ride) || AvatarStatus.DamageState != eAvatarDamageState.NONE)
                {
                    bSetPosition = true;
                    if (ActiveActionChart == ActionManager.BaseActionChart)
                        NetworkData.m_bControlPlayerInterpolationPos = false;
                }
                else if (!ActiveActionChart.Movement.MoveSpeed.HasValue && ActiveActionChart.Movement.FrameMoveSpeedStartFrame == -1 && ActiveActionChart.Movement.AccelerationStartFrame == -1)
                {
                    // The charts here have no movement of their own: no MoveSpeed and no
                    // frame-speed or acceleration start. && binds tighter than ||, so a full snap
                    // happens either when the network chart is active and the avatar already
                    // stands at the target, or when the base chart is active.
                    if (ActiveActionChart == NetworkData.m_pNetworkActionChart && Position == NetworkData.m_vecNextInterpolPosition || ActiveActionChart == ActionManager.BaseActionChart)
                    {
                        AvatarLocomotion.SetPosition(NetworkData.m_vecNextInterpolPosition);
                        bSetPosition = true;
                        NetworkData.m_bControlPlayerInterpolationPos = false;
                    }
                    else
                    {
                        // Only x and z are snapped and y is kept from the renderer, so a chart's
                        // vertical motion carries on. The flag stays set, so the same check
                        // repeats next frame.
                        var tempPos = AvatarRenderer.Position;
                        tempPos.x = NetworkData.m_vecNextInterpolPosition.x;
                        tempPos.z = NetworkData.m_vecNextInterpolPosition.z;
                        AvatarLocomotion.SetPosition(tempPos);
                        bSetPosition = true;
                    }
                }
                else if (AvatarLocomotion.SettingPhysics.UseGravity && ActiveActionChart.Movement.MoveSpeed.HasValue && ActiveActionChart.Movement.FrameMoveSpeedStartFrame == -1 && ActiveActionChart.Movement.AccelerationStartFrame == -1)
                {
                    // Charts with gravity and a constant MoveSpeed are dead-reckoned from the
                    // previous PC position along m_vecInterpolDir. Example: MoveSpeed 5, rate 1
                    // and _deltaTime 0.02 give a step of 0.1 units along the normalized direction.
                    var moveSpeed = ActiveActionChart.Movement.MoveSpeed.Value * GetAddMoveSpeedRate();
                    Vector2 result = new Vector2(0, 0);
                    Vector2 vecTemp = new Vector2(NetworkData.m_vecPrevPCPosition.x, NetworkData.m_vecPrevPCPosition.z);
                    Vector2 vecMove = new Vector2(NetworkData.m_vecInterpolDir.x, NetworkData.m_vecInterpolDir.z);
                    Vector3 vecRealTemp = Position;
                    // With a zero direction, vecRealTemp keeps the current Position and no step is
                    // added.
                    if (vecMove.magnitude > 0)
                    {
                        vecMove.Normalize();
                        result = vecTemp + vecMove * moveSpeed * _deltaTime;

                        vecRealTemp.x = result.x;
                        vecRealTemp.z = result.y;
                    }

                    // If the predicted point drifts more than twice m_fInterpolLens from the
                    // target, the avatar snaps and the correction ends. Example: m_fInterpolLens
                    // 0.5 gives a 1.0 threshold, so a gap of 1.2 snaps and a gap of 0.8 keeps the
                    // prediction.
                    if ((NetworkData.m_vecNextInterpolPosition - vecRealTemp).magnitude > NetworkData.m_fInterpolLens * 2f)
                    {
                        AvatarLocomotion.SetPosition(NetworkData.m_vecNextInterpolPosition);
                        NetworkData.m_bControlPlayerInterpolationPos = false;
                    }
                    else
                    {
                        AvatarLocomotion.SetPosition(vecRealTemp);
                    }

                    JLogger.WriteFormat("위치 보간[일반이동-{0}] ({1} [{2}])\n", NetworkData.m_bControlPlayerInterpolationPos ? "X" : "완료", ActiveActionChart.ActionName, ActiveActionChart.IsActionAttr(eActionAttributeMask.Air) ? "air" : " ");
                    bSetPosition = true;
                }

                // Fallback for every other case. The step length is the XZ distance between the
                // renderer position and m_vecPrevPCPosition, and the avatar moves that far toward
                // the target, clamped at the target. Example: renderer at (0,0), previous position
                // at (1,0), target at (3,4): the step is 1 and the distance is 5, so the result is
                // (0.6,0.8).
                if (!bSetPosition)
                {
                    var vecTempPos = AvatarRenderer.Position;
                    Vector2 result = new Vector2(vecTempPos.x, vecTempPos.z);
                    Vector2 vecMove = new Vector2(NetworkData.m_vecPrevPCPosition.x, NetworkData.m_vecPrevPCPosition.z) - result;
                    var fMoveLens = vecMove.magnitude;
                    // When the renderer has not moved from the previous position, the step length
                    // would be zero and stepping would never converge. The avatar jumps to the
                    // target instead.
                    if (vecTempPos == NetworkData.m_vecPrevPCPosition)
                    {
                        vecTempPos = NetworkData.m_vecNextInterpolPosition;
                        NetworkData.m_bControlPlayerInterpolationPos = false;
                    }
                    else
                    {
                        bool bFinished = true;
                        // If only y differs from the previous position, fMoveLens is 0 and XZ
                        // counts as finished without moving.
                        if (fMoveLens > 0.0f)
                        {
                            bFinished = false;
                            Vector2 vecMovePos = new Vector2(NetworkData.m_vecNextInterpolPosition.x, NetworkData.m_vecNextInterpolPosition.z);
                            Vector2 vecLens = vecMovePos - result;
                            if (vecLens.magnitude <= fMoveLens)
                            {
                                result = vecMovePos;
                                bFinished = true;
                            }
                            else
                            {
                                vecLens.Normalize();
                                result += vecLens * fMoveLens;
                            }

                            vecTempPos.x = result.x;
                            vecTempPos.z = result.y;
                        }

                        var bYPostionFinished = true;
                        // Height is only stepped on maps where IsMapTypeNotAttackAction is false.
                        // Elsewhere y stays as the renderer had it and counts as finished.
                        if (!CurrentField.DataInfoMap.IsMapTypeNotAttackAction())
                        {
                            fMoveLens = Mathf.Abs((NetworkData.m_vecPrevPCPosition.y - vecTempPos.y));
                            if (fMoveLens > 0.0f)
                            {
                                bYPostionFinished = false;
                                var fGapLens = NetworkData.m_vecNextInterpolPosition.y - vecTempPos.y;
                                if (Mathf.Abs(fGapLens) <= fMoveLens)
                                {
                                    vecTempPos.y = NetworkData.m_vecNextInterpolPosition.y;
                                    bYPostionFinished = true;
                                }
                                else
                                {
                                    // fGapLens becomes +1 or -1, so y moves by exactly fMoveLens
                                    // toward the target height.
                                    fGapLens = fGapLens / Mathf.Abs(fGapLens);
                                    vecTempPos.y = vecTempPos.y + fGapLens * fMoveLens;
                                }
                            }
                        }

                        // Correction stops only when both the XZ and the y stepping have reached
                        // the target in this frame.
                        if (bFinished && bYPostionFinished)
                        {
                            NetworkData.m_bControlPlayerInterpolationPos = false;
                        }
                    }
                    AvatarLocomotion.SetPosition(vecTempPos);
                }
                // Re-arming the timer on every corrected frame gives the idle countdown below a
                // full 0.5 seconds once correction ends.
                NetworkData.m_fPlayerMoveTime = 0.5f;
            }
            else
            {
                // For a remote avatar, the countdown runs only while it stands exactly on
                // m_vecPrevPCPosition. Any movement re-arms it to 0.5. After 0.5 seconds still,
                // with m_bSetPlayerPosition set, it snaps once to the target and clears the flag.
                if (!HasControlAuthority)
                {
                    if (NetworkData.m_vecPrevPCPosition == Position)
                    {
                        NetworkData.m_fPlayerMoveTime -= _deltaTime;
                        if (NetworkData.m_bSetPlayerPosition && NetworkData.m_fPlayerMoveTime <= 0.0f)
                        {
                            AvatarLocomotion.SetPosition(NetworkData.m_vecNextInterpolPosition);
                            NetworkData.m_bSetPlayerPosition = false;
                        }
                    }
                    else
                    {
                        NetworkData.m_fPlayerMoveTime = 0.5f;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the target to the start position, turns correction off and zeroes the send timer,
        /// so the send throttle starts a fresh interval. m_vecPrevPCPosition and the last-sent
        /// values are left as they were.
        /// </summary>
        public void InitNetworkInterpolationPos(Vector3 vecStartPos)
        {
            NetworkData.m_vecNextInterpolPosition = vecStartPos;
            NetworkData.m_bControlPlayerInterpolationPos = false;
            NetworkData.m_fUpdatePlayerTime = 0.0f;
        }
        /// <summary>
        /// Creates the avatar's JNetMoveInterpolation on first use, then hands it the position and
        /// a rotation built from fRotation as yaw in degrees around Y.
        /// </summary>
        public void SetNetworkInterpolationPos(Vector3 vecPosition, float fRotation, int uiActionCode, bool bSetPos = true, bool bSetRot = true)
        {
            if (null == Avatar.NetMoveInterpolation)
                Avatar.NetMoveInterpolation = JNetMoveInterpolation.Make(gameObject, JNetMoveInterpolation.eInterpolationType.Time, JNetMoveInterpolation.eRotationType.Quaternion, true);

            if (ControllerType == eAvatarControllerType.AI) //AI캐릭터면 내려요보삼.
            {// 몬스터면.
                // vecPosition is passed by ref, so the ground query can replace it before it
                // reaches SetSyncTransform.
                CurrentField.GetGroundPosition(ref vecPosition, 3.0f);
            }

            Avatar.NetMoveInterpolation.SetSyncTransform(vecPosition, Quaternion.Euler(0, fRotation, 0), false);
        }
        public void NetSendPosition()
        {
            // Payload order is guid, position, Y rotation, then the active chart's hash code, and
            // a reader must take the fields in this order. ActiveActionChart must be non-null when
            // this is called.
            NetSendMessage(JNetMessage.Make((int)eNetEventCode.SyncTransform,
            writer =>
            {
                writer.Write(AvatarGuid);
                writer.Write(Position);
                writer.Write(RotationY);
                writer.Write(ActiveActionChart.Hashcode);
            }));
        }
        public void NetSendActionChart(int nextActionHashCode, long inputState = 0L)
        {
            // Same leading fields as SyncTransform, followed by the next chart's hash, the
            // animator blend time and inputState, which defaults to 0.
            NetSendMessage(JNetMessage.Make((int)eNetEventCode.SyncActionChart,
                writer =>
                {
                    writer.Write(AvatarGuid);
                    writer.Write(Position);
                    writer.Write(RotationY);
                    writer.Write(nextActionHashCode);
                    writer.Write(AvatarAnimator.AnimationBlendTime);
                    writer.Write(inputState);
                }));
        }
        /// <summary>
        /// A client sends to the server with Area multicast. Otherwise the message goes to clients
        /// with NoSender multicast.
        /// </summary>
        public override JNetSendResult NetSendMessage(JNetMessage netMessage)
        {
            var peerType = JEngineBase.IsNetClient ? eNetPeerType.Server : eNetPeerType.Client;
            var multicastType = JEngineBase.IsNetClient ? eNetMulticastType.Area : eNetMulticastType.NoSender;
            return NetSendMessage(peerType, multicastType, netMessage);
        }
        /// <summary>
        /// Runs only in network mode on the side with authority. Time accumulates until the send
        /// interval passes: 0.2 seconds on sector-checked maps that are neither siege nor battle
        /// zone, 0.1 seconds otherwise.
        /// </summary>
        public void SendNetworkPosAndRotInfo()
        {
            if (JEngineBase.IsNetworkMode && HasControlAuthority)
            {
                bool bSectorCheck = CurrentField.DataInfoMap.IsMapTypeCheckSector() && !CurrentField.DataInfoMap.IsMapTypeSiege() && !CurrentField.DataInfoMap.IsMapTypeBattleZone();

                var fRealSendTime = bSectorCheck ? 0.2f : 0.1f;
                NetworkData.m_fUpdatePlayerTime += _deltaTime;

                if (NetworkData.m_fUpdatePlayerTime >= fRealSendTime)
                {
                    bool bMustSendPosRot = false;
                    // m_bSetPlayerPosition records that the last send saw movement. The timer
                    // keeps accumulating while nothing is sent. Once position and rotation still
                    // equal the last-sent values after at least 0.5 seconds, one forced send
                    // delivers the resting position and the flag is cleared.
                    if (NetworkData.m_bSetPlayerPosition)
                    {
                        if (NetworkData.m_vecNetSendPrevPosition == AvatarRenderer.Position && NetworkData.m_fNetSendPrevRotation == AvatarLocomotion.TargetLocalRotationY)
                        {
                            if (NetworkData.m_fUpdatePlayerTime >= 0.5f)
                            {
                                bMustSendPosRot = true;
                                NetworkData.m_bSetPlayerPosition = false;
                            }
                        }
                    }

                    // The gap is measured against the last sent position, not the previous frame,
                    // so slow drift still adds up to a send.
                    Vector3 vecPosGap = NetworkData.m_vecNetSendPrevPosition - AvatarRenderer.Position;

                    bool bCheckedRotationCheck = false;
                    bool bPosSendCheck = false;

                    if (bSectorCheck)
                    {
                        // Sector-checked maps ignore rotation and compare squared lengths against
                        // squared thresholds. Example: moving 0.1 units gives 0.01, below 0.04, so
                        // nothing is sent.
                        bPosSendCheck = vecPosGap.sqrMagnitude >= 0.2f * 0.2f;
                    }
                    else
                    {
                        // On other maps, a rotation change beyond 0.06544985 (in
                        // TargetLocalRotationY's units) or a move of at least 0.05 units triggers
                        // a send.
                        bCheckedRotationCheck = Mathf.Abs(NetworkData.m_fNetSendPrevRotation - AvatarLocomotion.TargetLocalRotationY) > 0.06544985f;
                        bPosSendCheck = vecPosGap.sqrMagnitude >= 0.05f * 0.05f;
                    }

                    if (bMustSendPosRot || bPosSendCheck || bCheckedRotationCheck)
                    {
                        // On normal village maps, only the bookkeeping is updated and
                        // NetSendPosition is not called from here.
                        if (CurrentField.DataInfoMap.IsMapTypeNormalVillage())
                        {
                            // Storing whether this round saw movement is what enables the forced
                            // resting send above.
                            if (NetworkData.m_vecNetSendPrevPosition != AvatarRenderer.Position)
                                NetworkData.m_bSetPlayerPosition = true;
                            else
                                NetworkData.m_bSetPlayerPosition = false;

                            NetworkData.m_vecNetSendPrevPosition = AvatarRenderer.Position;
                            NetworkData.m_fNetSendPrevRotation = AvatarLocomotion.TargetLocalRotationY;
                            NetworkData.m_fUpdatePlayerTime = 0.0f;
                        }
                        else
                        {
                            if (NetworkData.m_vecNetSendPrevPosition != AvatarRenderer.Position)
                                NetworkData.m_bSetPlayerPosition = true;
                            else
                                NetworkData.m_bSetPlayerPosition = false;

                            // The message only goes out in EventSync mode. The last-sent values
                            // and timer are updated in every mode, so other modes do not pile up
                            // pending sends.
                            if (bMustSendPosRot || bPosSendCheck || (!bSectorCheck && bCheckedRotationCheck))
                            {
                                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                                    NetSendPosition();
                            }

                            NetworkData.m_vecNetSendPrevPosition = AvatarRenderer.Position;
                            NetworkData.m_fNetSendPrevRotation = AvatarLocomotion.TargetLocalRotationY;
                            NetworkData.m_fUpdatePlayerTime = 0.0f;
                        }

                    }
                }
            }
        }
        public void RPCMulticast_SetAIAction(JMESSAGE_SET_AI_ACTION netdata) { }
        public void RPCMulticast_SetDamageAction(JMESSAGE_SET_DAMAGE_ACTION netdata) { }
        public void RPCMulticast_SetDetachAction(JMESSAGE_SET_DETACH_ACTION netdata) { }
        public void RPCMulticast_SetPlayerAction(JMESSAGE_SET_PLAYER_ACTION netdata) { }
        public void RPCMulticast_FireAttackRay(JMESSAGE_FIRE_ATTACK_RAY netdata) { }
        /// <summary>
        /// Wraps a radian angle into 0 to 2π. Example: -1 gives iGab 1, so -1 + 6.283 = 5.283. 7
        /// gives iGab 1, so 7 - 6.283 = 0.717. An exact negative multiple such as -2π gives iGab 2
        /// and returns 2π rather than 0.
        /// </summary>
        public static float AngleFix(float fAngle)
        {
            if (fAngle < 0.0f)
            {
                var iGab = ((int)((-fAngle) / (Mathf.PI * 2f))) + 1;
                fAngle = fAngle + (iGab * (Mathf.PI * 2f));
            }
            else
            {
                var iGab = (int)(fAngle / (Mathf.PI * 2f));
                fAngle = fAngle - (iGab * (Mathf.PI * 2f));
            }
            return fAngle;
        }
        /// <summary>
        /// Enemy and Player take the first match in the order FindAvatars returns, which is not
        /// necessarily the nearest. Owner is returned only when its XZ distance is strictly below
        /// maxDistance. Any other target type yields null.
        /// </summary>
        public JAvatar SearchTarget(eActionScriptSearchTargetType targetType, float maxDistance)
        {
            var position = Position;
            var target = default(JAvatar);
            switch (targetType)
            {
                case eActionScriptSearchTargetType.Enemy: target = CurrentField.FindAvatars(position, maxDistance, Avatar).FirstOrDefault(m => IsAttackable(m.ActionScriptController, eActionTargetType.Enemy, false, false)); break;
                case eActionScriptSearchTargetType.Owner:
                    {
                        if (OwnerAvatar != null && DistanceXZ(OwnerAvatar) < maxDistance)
                            target = OwnerAvatar;
                        return target;
                    }
                case eActionScriptSearchTargetType.Player: target = CurrentField.FindAvatars(position, maxDistance, Avatar).FirstOrDefault(m => m.IsPlayerControllerType); break;
            }
            return target;
        }
        /// <summary>
        /// Skips work when there is no renderer, the avatar is dead or it lacks authority, and
        /// again unless the collision detector's check timer fires. Each entered trigger ID is then
        /// sent to the server with the avatar guid, but only when messaging is networked.
        /// </summary>
        public void UpdateTrigger()
        {
            if (AvatarRenderer == null || AvatarStatus.IsDead || !HasControlAuthority)
                return;

            if (!CollisionDetector.UpdateTriggerCheckTime())
                return;

            var currentEnteredTriggerIDs = CollisionDetector.GetEnteredTriggerIDList();
            var enteredCount = currentEnteredTriggerIDs.Count;
            if (enteredCount > 0)
            {
                for (var i = 0; i < enteredCount; i++)
                {
                    var iTriggerId = currentEnteredTriggerIDs[i];
                    if (JMessageManager.IsNetwork())
                        JEventHandler.ExecuteNetworkEvent(JGameEvents.OnNetWorkSendServerType_TriggerEvent, AvatarStatus.AvatarGuid, iTriggerId, true);// 여기는 서버로
                }
            }
        }
        /// <summary>
        /// AI avatars store the event ID in their status, and the summoned-list update below runs
        /// for every controller type.
        /// </summary>
        public void SetEventCreateID(int dwEventID, long craateID)
        {
            if (ControllerType == eAvatarControllerType.AI)
            {// 이벤트 오브젝트의 AvatarStatus에 생성될 레이어의 IDX를 던진다
                AvatarStatus.SetObjectEventID(dwEventID);
            }

            // The owner is looked up with the creation ID, and this summon's ID is added to the
            // owner's summoned list.
            var pOwner = CurrentField.FindAvatarActionScriptController(craateID);
            if (pOwner != null)
            {
                pOwner.AddSummonedCharacterID(AvatarGuid);
            }
        }
        public string FindMeshStringSlot(int iIndex)
        {
            return string.Empty;
        }
        public float GetFallSpeed()
        {
            return 0f;
        }
        /// <summary>
        /// Gives 1 unless the chart's AddSpeedRate is Move, in which case it uses
        /// NetData.MoveSpeedRate clamped to at least 0. Example: 1.2 stays 1.2, and -0.5 becomes 0.
        /// The dead-reckoning step above scales MoveSpeed by this.
        /// </summary>
        public float GetAddMoveSpeedRate()
        {
            var fSpeed = 1f;
            if (ActiveActionChart != null)
            {
                if (ActiveActionChart.ActionProperty.AddSpeedRate == eActionChartAddSpeedRate.Move)
                    fSpeed = NetData.MoveSpeedRate;
                if (fSpeed < 0f)
                    fSpeed = 0f;
            }
            return fSpeed;
        }
        public int CheckRotationNeed()
        {
            return HasControlAuthority ? 0 : 0;
        }
        /// <summary>
        /// Returns false as soon as the chart's item requirement fails, then checks ammunition for
        /// the item found. pItemInfo stays null in the None case and in the default case, so those
        /// cases never reach the ammunition check.
        /// </summary>
        public bool CheckEquipItemActionChart(JActionChart pActionChart, JAvatarSkill pSkillInfo)
        {
            var pItemInfo = default(JNetData_Item);
            var pNetItemInventory = NetItemInventory;
            switch (pActionChart.ActionProperty.ActionCheckItem)
            {
                // Despite the case name, None demands items in both the right and the left hand.
                case eActionChartBranch_ItemCheck.None:
                    {// 양손 모두 아이템이 착용되어 있는지.
                        var pItemInfoRight = pNetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
                        var pItemInfoLeft = pNetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand);
                        if (pItemInfoRight == null || pItemInfoLeft == null)
                            return false;
                        break;
                    }
                case eActionChartBranch_ItemCheck.Right:
                    {
                        pItemInfo = pNetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
                        if (pItemInfo == null)
                            return false;
                        break;
                    }
                case eActionChartBranch_ItemCheck.Left:
                    {
                        pItemInfo = pNetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand);
                        if (pItemInfo == null)
                            return false;
                        break;
                    }
                // TwoHand needs a two-handed weapon in the right hand. Both needs a one-handed
                // right weapon plus any left-hand item.
                case eActionChartBranch_ItemCheck.TwoHand:
                    {
                        pItemInfo = pNetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
                        if (pItemInfo == null || !pItemInfo.IsTwoHandWeapon)
                            return false;
                        break;
                    }
                case eActionChartBranch_ItemCheck.Both:
                    {
                        pItemInfo = pNetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
                        if (pItemInfo == null || pItemInfo.IsTwoHandWeapon)
                            return false;
                        if (pNetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand) == null)
                            return false;
                        break;
                    }
                case eActionChartBranch_ItemCheck.LeftCrossBow:
                    {
                        pItemInfo = pNetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand);
                        if (pItemInfo == null)
                            return false;
                        // All three category values must match exactly, or the left-hand item is
                        // rejected.
                        if (pItemInfo.DataInfo.LargeCategory != 0 || pItemInfo.DataInfo.MiddleCategory != 16 || pItemInfo.DataInfo.SmallCategory != 1)
                            return false;
                        break;
                    }
                default:
                    break;
            }
            // Only checked when a skill is given and the weapon needs a shot type. The sub-shoot
            // slot must hold an item that CheckSubShootItem accepts for the weapon's data and the
            // current stack count.
            if (pSkillInfo != null && pItemInfo != null && pItemInfo.DataInfo.ReqShoot_ItemType != 0)
            {// 탄환이 착용되어 있는지.
                var pItemInfoBullet = pNetItemInventory.GetEquipItem(eEquipItemSlot.PS_CE_SUBSHOOT);
                if (pItemInfoBullet == null || !JGameDataInfoManager.CheckSubShootItem(pItemInfo.DataInfo, pItemInfoBullet.DataInfo, pItemInfoBullet.CurStackCount))
                    return false;
            }
            return true;
        }

        public virtual float DistanceXZ(JAvatar target)
        {
            return Avatar.DistanceXZ(target);
        }

        public virtual float DistanceXZ(JAvatarActionScriptController target)
        {
            return Avatar.DistanceXZ(target.Avatar);
        }

        public virtual float GetAngle(JAvatar target)
        {
            return Avatar.GetAngle(target);
        }

        public virtual float GetAngle(JAvatarActionScriptController target)
        {
            return Avatar.GetAngle(target.Avatar);
        }

        /// <summary>
        /// Flattens the vector from the target's damage position to the attacker's attack position
        /// and compares it with the target's flattened forward. A positive dot product means the
        /// attacker is in the target's front half. A side-on position at exactly 90° or coincident
        /// positions (normalized zero vector) give false.
        /// </summary>
        public static bool IsFrontSide(JAvatarActionScriptController avatar, JAvatarActionScriptController target)
        {
            var direction = avatar.AttackPosition - target.DamagePosition;
            var forward = target.ForwardDirection;
            direction.y = 0f;
            forward.y = 0f;

            return Vector3.Dot(direction.normalized, forward.normalized) > 0f;
        }

        /// <summary>
        /// Returns quietly when the physics element or its scene object is missing. Otherwise it
        /// spawns the destroy effect at the object's local position with the given yaw and does not
        /// wait for it; WrapErrors is chained onto the spawn task. It then plays the sound at the
        /// same point and removes the object from the candidate list.
        /// </summary>
        public static void DestroyObjectScene(long dwObjectId, float fYRotatioin)
        {
            var pPhysicContentInfo = C9EventObjectSceneManager.Instance.GetPhysicsElement(dwObjectId);
            if (pPhysicContentInfo == null || pPhysicContentInfo.m_pObjectScene == null)
                return;

            var pObject = pPhysicContentInfo.m_pObjectScene;

            var vecPos = pObject.LocalPosition;
            JFieldEffectManager.Instance.SpawnAsync(pObject.GetEffectFileName(), vecPos, Quaternion.Euler(0, fYRotatioin, 0), null, null)
                .WrapErrors();

            JSoundManager.Instance.PlayEffect(pObject.GetSoundFileName(), vecPos);

            C9EventObjectSceneManager.Instance.RemoveCandidatePhysicsObjectScene(dwObjectId);
        }

        /// <summary>
        /// Client-only debug setup. It resets the gizmo options and copies range and angle from the
        /// first AttackNormal frame event. The loop stops at that first AttackNormal even when the
        /// cast to JActionFrameEventAttackNormal fails.
        /// </summary>
        protected void changeActionChartImpl_DrawDebugInfo()
        {
            if (!JEngineBase.IsNetServer && GameClientRoot.GameDebugSetting.DrawGizmo)
            {
                DrawDebugOption.Reset();
                var iFrameEventCount = ActiveActionChart.FrameEvents.Count;
                for (var i = 0; i < iFrameEventCount; ++i)
                {
                    var pActionFrameEvent = ActiveActionChart.FrameEvents[i];
                    if (pActionFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackNormal)
                    {
                        var pAttackNormal = pActionFrameEvent as JActionFrameEventAttackNormal;
                        if (pAttackNormal != null)
                        {
                            DrawDebugOption._frameEventType = eActionScriptFrameEventType.AttackNormal;
                            DrawDebugOption._attackRange = pAttackNormal.AttackRange;
                            DrawDebugOption._attackAngle = pAttackNormal.AttackValue.AttackAngle;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Drawn in the avatar's local space, so Vector3.forward is the avatar's facing.
        /// _activeFrame is post-decremented, so a value of 3 keeps the attack shown red for three
        /// draws and turns green on the fourth. Edge lines at ±_attackAngle appear only below 180°,
        /// and the arc spans from (90 - angle) to π minus that, in radians.
        /// </summary>
        protected void drawDebugAttackInfo()
        {
            if (GameClientRoot.GameDebugSetting.DrawGizmo && !AvatarStatus.IsDead)
            {
                var vecPosition = Avatar.Position;
                vecPosition.y = 1f;
                using (Drawing.Draw.InLocalSpace(Avatar.transform))
                {
                    if (DrawDebugOption._attackActive)
                    {
                        if (DrawDebugOption._activeFrame-- <= 0)
                        {
                            DrawDebugOption._attackActive = false;
                            DrawDebugOption._activeFrame = 0;
                        }
                    }
                    if (DrawDebugOption._frameEventType == eActionScriptFrameEventType.AttackNormal)
                    {
                        var color = DrawDebugOption._attackActive ? Color.red : Color.green;
                        Drawing.Draw.Line(Vector3.zero, Vector3.forward * DrawDebugOption._attackRange, color);
                        if (DrawDebugOption._attackAngle < 180f)
                        {
                            Drawing.Draw.Line(Vector3.zero, Vector3.forward.RotateY(360f - DrawDebugOption._attackAngle) * DrawDebugOption._attackRange, color);
                            Drawing.Draw.Line(Vector3.zero, Vector3.forward.RotateY(DrawDebugOption._attackAngle) * DrawDebugOption._attackRange, color);
                        }
                        var fAlpha = (90 - DrawDebugOption._attackAngle) * Mathf.Deg2Rad;
                        Drawing.Draw.CircleXZ(Vector3.zero, DrawDebugOption._attackRange, fAlpha, Mathf.PI - fAlpha, color);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it affect GetVariable.
        /// </summary>
        public Dictionary<string, int> Variables => _variables;
        /// <summary>
        /// Each registration here has a matching unregistration in OnDisable with the same key and
        /// handler.
        /// </summary>
        public virtual void OnEnable()
        {
            JEventHandler.RegisterEvent<int>(Avatar, "OnAvatarUseQuickSlot", OnAvatarUseQuickSlot);
            JEventHandler.RegisterEvent(Avatar, "OnAvatarAnimatorMotionEnd", OnAvatarAnimatorMotionEnd);
            JEventHandler.RegisterEvent<KeyCode>("OnKeyDown", OnKeyDown);
            JEventHandler.RegisterEvent<KeyCode>("OnKeyUp", OnKeyUp);
            JEventHandler.RegisterEvent<KeyCode>("OnKey", OnKey);
        }
        public override void OnDisable()
        {
            base.OnDisable();
            JEventHandler.UnregisterEvent<KeyCode>("OnKeyDown", OnKeyDown);
            JEventHandler.UnregisterEvent<KeyCode>("OnKeyUp", OnKeyUp);
            JEventHandler.UnregisterEvent<KeyCode>("OnKey", OnKey);
            JEventHandler.UnregisterEvent(Avatar, "OnAvatarAnimatorMotionEnd", OnAvatarAnimatorMotionEnd);
            JEventHandler.UnregisterEvent<int>(Avatar, "OnAvatarUseQuickSlot", OnAvatarUseQuickSlot);
        }
        /// <summary>
        /// Queues a string such as "SKILL_QUICKSLOT2" for slot 2.
        /// </summary>
        public void OnAvatarUseQuickSlot(int slotIndex)
        {
            _receiveEvents.Add("SKILL_QUICKSLOT" + slotIndex);
        }
        public void OnAvatarAnimatorMotionEnd()
        {
            _receiveEvents.Add("End");
        }
        public void OnKeyDown(KeyCode keyCode)
        {
        }
        public void OnKeyUp(KeyCode keyCode)
        {
        }
        public void OnKey(KeyCode keyCode)
        {
        }
        public void InitializeActionScript(string actionChartName)
        {
        }
        /// <summary>
        /// Inserts or overwrites. A null name throws, as Dictionary does not accept null keys.
        /// </summary>
        public void SetVariable(string name, int value)
        {
            if (!_variables.ContainsKey(name))
                _variables.Add(name, value);
            else
                _variables[name] = value;
        }
        /// <summary>
        /// A missing name returns 0, which cannot be told apart from a stored 0.
        /// </summary>
        public int GetVariable(string name)
        {
            if (_variables.ContainsKey(name))
                return _variables[name];
            return 0;
        }
        public void UpdateActionChart(JActionChart function)
        {
        }
        /// <summary>
        /// Candidates must be attackable enemies, not big monsters, and not on a NotGrabable chart.
        /// They must also be outside Avoid, Crouch and Catch body states and not invincible.
        /// </summary>
        public JAvatarActionScriptController FindGrabbableAvatar(bool allowDownState, bool bIsBigCatch)
        {
            var foundAvatar = default(JAvatarActionScriptController);
            var vecPC_postion = Position;
            var height = ActionScript.AvatarProperty.Height;
            var width = ActionScript.AvatarProperty.Width;
            var grabDistance = SettingGrab.GrabDistance;
            var avatarActionScriptControls = CurrentField.AvatarActionScriptControls;
            foreach (var pController in avatarActionScriptControls)
            {
                var pActiveActionChart = pController.ActiveActionChart;
                if (IsAttackable(pController, eActionTargetType.Enemy, false, false) && !pController.ActionScript.IsBigMonster && (pActiveActionChart == null || !pActiveActionChart.IsActionAttr(eActionAttributeMask.NotGrabable)))
                {
                    var m_eBodyState = pController.ActionSituation;
                    var m_eDamageState = pController.AvatarStatus.DamageState;
                    if (m_eBodyState != eAvatarBodyState.Avoid && m_eBodyState != eAvatarBodyState.Crouch && m_eBodyState != eAvatarBodyState.Catch && !pController.IsInvincibleSituation())
                    {
                        // allowDownState flips the filter: only DOWN or STANDUP targets qualify.
                        // Without it, CATCH, DOWN and DEAD targets are skipped.
                        if (allowDownState)
                        {
                            if (m_eDamageState != eAvatarDamageState.DOWN && m_eDamageState != eAvatarDamageState.STANDUP)
                                continue;
                        }
                        else if (m_eDamageState == eAvatarDamageState.CATCH || m_eDamageState == eAvatarDamageState.DOWN || m_eDamageState == eAvatarDamageState.DEAD)
                            continue;
                        var vecGap = pController.Position - vecPC_postion;
                        // Distance here is full 3D, unlike DistanceXZ. The strict comparison means
                        // that, among avatars at equal distance, the first one enumerated wins.
                        var lens = vecGap.magnitude;
                        // grabDistance starts at SettingGrab.GrabDistance and serves as the running
                        // minimum, overwritten with each closer hit. The nearest avatar inside the
                        // starting distance wins, and the setting is left as it was.
                        if (grabDistance > lens)
                        {
                            grabDistance = lens;
                            foundAvatar = pController;
                        }
                    }
                }
            }
            return foundAvatar;
        }
        public JFieldItem FindGrabbableObject(bool allowDownState, bool bIsBigCatch)
        {
            return null;
        }
        /// <summary>
        /// Refuses targets without authority and big monsters. The slot at grabAvatarIndex must
        /// exist and hold 0. The grabbed action name is set before SetGrabbedAvatar, because that
        /// method changes the target's chart by this name.
        /// </summary>
        public bool GrabAvatar(int grabAvatarIndex, JAvatarActionScriptController targetAvatar, JActionChart grabActionChart, int iBlendTime)
        {
            JDebug.IsNotNull(targetAvatar, string.Empty);
            if (!targetAvatar.HasControlAuthority || targetAvatar.ActionScript.IsBigMonster)
                return false;
            if (ActionGrab.TargetAvatarIDs.Count <= grabAvatarIndex || ActionGrab.TargetAvatarIDs[grabAvatarIndex] != 0L)
                return false;
            ActionGrab.TargetAvatarIDs[grabAvatarIndex] = targetAvatar.AvatarID;
            targetAvatar.ActionGrab.GrabbedActionName = grabActionChart.Attack.TargetActionName;
            targetAvatar.SetGrabbedAvatar(this);
            return true;
        }

        /// <summary>
        /// A nonzero SourceAvatarID marks this avatar as held. It also stops
        /// updateAction_NetworkInterpolation from entering its correction branch until UpdateGrab
        /// clears the ID.
        /// </summary>
        public void SetGrabbedAvatar(JAvatarActionScriptController sourceAvatar)
        {
            AvatarStatus.DamageState = eAvatarDamageState.CATCH;
            ActionGrab.SourceAvatarID = sourceAvatar.AvatarID;
            ChangeActionChart(ActionGrab.GrabbedActionName, true, 0);
            SetActionStatus(eActionStatus.Catched);
            if (IsMyAvatar)
            {
                JFieldScene.ClientInstance.FindAvatarActionScriptController(ActionGrab.SourceAvatarID);
            }
        }
        public void ThrowGrabbedAvatar(int grabAvatarIndex, JActionFrameEventThrow frameEventThrow = null, bool netSend = true, JAvatarActionScriptController detachAvatar = null, Matrix4x4? pMatCatchBone = null)
        {
        }
        /// <summary>
        /// A held avatar frees itself to the WAIT chart when its grabber is gone or dead. A grabber
        /// throws each held target that is gone, dead or no longer points back at this avatar,
        /// without a network send. A target that is still linked but has left the CATCH state is
        /// thrown with a network send.
        /// </summary>
        public void UpdateGrab()
        {
            if (ActionGrab.SourceAvatarID != 0L)
            {
                var catchingAvatarController = CurrentField.FindAvatarActionScriptController(ActionGrab.SourceAvatarID);
                var catchingAvatarStatus = catchingAvatarController != null ? catchingAvatarController.AvatarStatus : null;
                if ((catchingAvatarStatus == null || catchingAvatarStatus.IsDead) && Avatar != null)
                {
                    AvatarLocomotion.SetRotationCalcEnable(true);
                    AvatarStatus.DamageState = eAvatarDamageState.NONE;
                    ChangeActionChart("WAIT", true, 3);
                    ActionGrab.SourceAvatarID = 0L;
                }
            }
            else
            {
                for (var i = 0; i < ActionGrab.TargetAvatarIDs.Count; i++)
                {
                    if (ActionGrab.TargetAvatarIDs[i] != 0L)
                    {
                        var pCatchableAvatar = CurrentField.FindAvatarActionScriptController(ActionGrab.TargetAvatarIDs[i]);
                        if (pCatchableAvatar == null || pCatchableAvatar.IsDead || pCatchableAvatar && pCatchableAvatar.ActionGrab.SourceAvatarID != AvatarStatus.Guid)
                        {
                            ThrowGrabbedAvatar(i, null, false, null, null);
                        }
                        else
                        {
                            var eDamageState = pCatchableAvatar.AvatarStatus.DamageState;
                            if (eAvatarDamageState.CATCH != eDamageState)
                                ThrowGrabbedAvatar(i, null, true, null, null);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Three raycasts decide the climb. A forward ray from just above the feet must hit a wall
        /// that is not a JFieldClimbableObject, and the avatar must be grounded. A downward ray
        /// from above the hit must find a top surface within MaxClimbHeight. A forward ray at that
        /// height must be clear.
        /// </summary>
        public bool ConditionCheck_ShortClimb()
        {
            if (!Physics.Raycast(transform.position + transform.up * 0.1f, transform.forward, out ShortClimb.RaycastHit, SettingShortClimb.MoveToClimbDistance, 1024, QueryTriggerInteraction.Ignore))
                return false;
            // RaycastHit is a struct, so this copy keeps the wall hit after ShortClimb.RaycastHit
            // is overwritten by the downward ray.
            var raycastHit = ShortClimb.RaycastHit;
            if (raycastHit.collider.gameObject.GetComponentForType<JFieldClimbableObject>() != null)
                return false;
            if (!AvatarLocomotion.IsGround)
                return false;
            // Nudging 0.01 past the hit point puts the downward ray over the obstacle's top rather
            // than on its front face.
            var from = raycastHit.point + transform.forward * 0.01f;
            from.y = transform.position.y + SettingShortClimb.MaxClimbHeight + 0.01f;
            if (!Physics.Raycast(from, -transform.up, out ShortClimb.RaycastHit, SettingShortClimb.MaxClimbHeight, -1, QueryTriggerInteraction.Ignore))
                return false;
            from = transform.position + CollisionDetector.MainBodyCollider.center;
            from.y = transform.position.y + SettingShortClimb.MaxClimbHeight + 0.01f;
            if (Physics.Raycast(from, transform.forward, SettingShortClimb.MoveToClimbDistance, -1, QueryTriggerInteraction.Ignore))
                return false;
            var point = ShortClimb.RaycastHit.point;
            // The climb target is the ledge point, shifted sideways along the wall-facing
            // rotation's right axis and raised by the vertical offset.
            ShortClimb.ClimbPosition = point + Quaternion.LookRotation(-raycastHit.normal) * (Vector3.right * SettingShortClimb.HorizontalMatchTargetOffset) + transform.up * SettingShortClimb.VerticalMatchTargetOffset;
            ShortClimb.ShotClimbableObject = ShortClimb.RaycastHit.transform;
            return true;
        }
    }
}
