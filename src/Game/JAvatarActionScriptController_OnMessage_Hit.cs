/*
 * Runs the hit side of combat for an avatar controller. It attacks field physics objects, reacts
 * when this avatar is struck, moves to follow-up action charts after a landed attack, and works
 * out shot rays and projectile start and end points. A character hit goes through OnMessage_Hit,
 * which dedupes the target through the attacker's _attackDamageTargetList. It then runs
 * onMessageHit_SetFlags, onMessageHit_Effect, onMessageHit_AttackType (which may rewrite the
 * shared JAttackTempState), onMessageHit_ChangeActionChart and onMessageHit_NetSend, in that
 * order. Physics objects go through AttackAllPhysicsObject, AttackPhysicsObject and
 * DamagePhysicsObject, which records the thrower so AttackContectCharacterPhysicsAttack can later
 * turn a moving object into a knockdown on the characters it touches. HasControlAuthority decides
 * which peer sends network events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

namespace Zensator.Game
{
    public partial class JAvatarActionScriptController
    {
        public JAvatarActionScriptController AttackAllCharacterByHook(JActionFrameEventAttackHook pFrameEventAttackHook, C9HookElement pElement, bool bHookBigBos)
        {
            // Empties the list that OnMessage_Hit checks to skip targets already damaged, so
            // targets hit by an earlier attack can be hit again; also clears the hit-type bit mask
            // that onMessageHit_SetFlags fills.
            this._attackDamageTargetList.Clear();
            m_AttackHitType = 0;
            Vector3 previousElementDirection = Vector3.zero;
            Vector3 stretchVector = Vector3.zero;
            bool bStretch = false;
            if (pElement.m_nBoneIndexForMesh >= 0 & bStretch)
            {
                this.CurrentField.GetEventObjectSceneManager().Lock();
                foreach (KeyValuePair<long, JFieldObject> physicsPair in new Dictionary<long, JFieldObject>())
                {
                    long num = physicsPair.Key;
                    C9PhysicsSceneElement physicsElement = this.CurrentField.GetEventObjectSceneManager().GetPhysicsElement(num);
                    if (physicsElement != null)
                    {
                        this.Act_AttackPhysicsEffect(physicsElement, pFrameEventAttackHook);
                        Vector3 attackDirection = Vector3.zero - pElement.m_vecNowPosition;
                        attackDirection.Normalize();
                        attackDirection.GetRotationAngle(out var _, out var yRot);
                        this.DamagePhysicsObject((int)num, yRot);
                        Vector3 attackDamageVelocity = (attackDirection * pFrameEventAttackHook.AttackValue.AttackDamageVelocity);
                        if (pFrameEventAttackHook.AttackType == eAvatarAttackType.DownFly || pFrameEventAttackHook.AttackType == eAvatarAttackType.KnockDown)
                        {
                            attackDamageVelocity.y += pFrameEventAttackHook.AttackValue.AttackFlyFinalHeight * 5f;
                        }
                        physicsElement.m_ThrowCharacterID = this.AvatarGuid;
                    }
                }
                this.CurrentField.GetEventObjectSceneManager().Unlock();
            }
            JAvatarActionScriptController pResultAvatar = null;
            Vector3 previousElementDir = Vector3.zero;
            Vector3 Elementstretch = Vector3.zero;
            if (0 == 0)
            {
                return pResultAvatar;
            }
            foreach (KeyValuePair<long, JAvatarRenderer> rendererPair in new Dictionary<long, JAvatarRenderer>())
            {
                long num = rendererPair.Key;
                JAvatarActionScriptController avatarActionScriptController = this.CurrentField.FindAvatarActionScriptController(num);
                JAvatar avatar = avatarActionScriptController.Avatar;
                if (!(avatarActionScriptController.AvatarRenderer == null) && !(avatarActionScriptController == this))
                {
                    Vector3 scriptCharacterPosition = avatarActionScriptController.Position;
                    float avatarWidth = avatarActionScriptController.Avatar.AvatarWidth;
                    float avatarHeight = avatarActionScriptController.Avatar.AvatarHeight;
                    scriptCharacterPosition.y += avatarWidth;
                    if (this.IsAttackable(avatarActionScriptController) && JCollisionDetector.CheckCapsuleInSphere(avatar.Position, avatarHeight, avatarWidth, pElement.m_vecNowPosition, pFrameEventAttackHook.AttackRange))
                    {
                        bool bAttacked = false;
                        this.AttackCharacter(avatarActionScriptController, 0f, 0f, eAttackCollisionDetectType.C9CAT_RANGE, pFrameEventAttackHook, ref bAttacked);
                        JNetData_Avatar netData = avatarActionScriptController.NetData;
                        if (netData.DataInfo.LargeCategory != 0 && netData.DataInfo.LargeCategory != 1)
                        {
                            continue;
                        }
                        if (bAttacked && avatarActionScriptController.ActionSituation == eAvatarBodyState.SuperArmor)
                        {
                            continue;
                        }
                        if (netData.DataInfo.SmallCategory != 4)
                        {
                            if (pElement.m_nBoneIndexForMesh < 0)
                            {
                                avatarActionScriptController.AvatarStatus.DamageState = eAvatarDamageState.HOOK;
                            }
                            pFrameEventAttackHook.MoveSelf = false;
                        }
                        else
                        {
                            pFrameEventAttackHook.MoveSelf = true;
                            bHookBigBos = true;
                        }
                        this.AvatarAnimator.AddCameraShake(pFrameEventAttackHook.FrameEventCameraShake, pElement.m_vecNowPosition);
                        JSoundManager.Instance.PlayEffect(pFrameEventAttackHook.AttackSoundName, pElement.m_vecNowPosition);
                        Vector3 AttackDirection = pFrameEventAttackHook.ShotDir;
                        AttackDirection.y = 0f;
                        if (pElement.m_nBoneIndexForMesh < 0)
                        {
                            return avatarActionScriptController;
                        }
                        if (pResultAvatar == null)
                        {
                            pResultAvatar = avatarActionScriptController;
                        }
                    }
                }
            }
            return pResultAvatar;
        }

        /// <summary>
        /// Switches this controller's hook elements that were thrown by the given character into
        /// return mode and times how long each takes to travel back to that character.
        /// </summary>
        public void SetHookReturnbyCharacterID(long uidCharacterID, JActionFrameEventHookReturn pFrameEventHookReturn)
        {
            foreach (C9HookElement item in m_lstHookElement)
            {
                // Elements already returning are skipped, so repeated calls for the same character
                // do not restart their return timing.
                if (item.m_uidAttacker == uidCharacterID && !item.m_bHookReturn)
                {
                    item.m_bHookReturn = true;
                    // The attacker's world position comes from the translation part of its
                    // transform's local-to-world matrix.
                    Matrix4x4 localToWorldMatrix = this.CurrentField.FindAvatarActionScriptController(uidCharacterID).transform.localToWorldMatrix;
                    Vector3 LookPos = localToWorldMatrix.GetLoc();
                    Vector3 normalizedLookDir = item.m_vecNowPosition - LookPos;
                    // Return time is the current hook-to-attacker distance divided by the
                    // element's current speed, e.g. 300 units at speed 600 gives 0.5; a speed of 0
                    // gives a float infinity rather than an exception.
                    item.m_fReturnDistTime = normalizedLookDir.GetLens() / item.m_fNowSpeed;
                    item.m_uiActionCodeHookReturn = pFrameEventHookReturn.GetActionCode();
                    item.m_iHookReturnFrameEventIndex = pFrameEventHookReturn.GetFrameEventIndex();
                }
            }
        }

        /// <summary>
        /// Attacks every field object near AttackPosition and reports whether the last one tested
        /// was hit, because flag is overwritten on each iteration rather than accumulated.
        /// </summary>
        public bool AttackAllPhysicsObject(Vector3 vecAttackDirection, float fAttackRange, float fAttackAddDirection, eAttackCollisionDetectType checkType, JActionFrameEventAttackNormal pAttackNormal, bool bChackAlreadyTarget = false)
        {
            bool flag = false;
            // The query radius is padded by 100 beyond the attack range so objects whose centres
            // are outside the range but whose bounds reach into it are still gathered;
            // AttackPhysicsObject then does the exact bound test.
            List<JFieldObject> list = FieldPhysics.OverlapSphereFieldObjects(AttackPosition, fAttackRange + 100f).ToList();
            if (list.Count() <= 0)
            {
                return false;
            }
            foreach (JFieldObject item in list)
            {
                long guid = item.Guid;
                // With bChackAlreadyTarget set, objects recorded in ActionTarget's list are
                // skipped, and each object hit is added to it uniquely, so later calls with the
                // flag set do not strike the same object again.
                if (bChackAlreadyTarget && this.ActionTarget.m_lstCheckAlreadyPhysicsObjectID.Contains(guid))
                {
                    continue;
                }
                flag = this.AttackPhysicsObject(item, fAttackRange, fAttackAddDirection, Vector3.zero, checkType, pAttackNormal);
                if (bChackAlreadyTarget & flag)
                {
                    this.ActionTarget.m_lstCheckAlreadyPhysicsObjectID.AddUnique(guid);
                }
            }
            return flag;
        }

        /// <summary>
        /// Tests one field object against the attack by collision type and, on a hit, spawns the
        /// hit effect, damages the object and pushes its rigidbody along the attack direction.
        /// </summary>
        public bool AttackPhysicsObject(JFieldObject pPhysicsObjectScene, float fAttackRange, float fAttackAddDirection, Vector3 vecTargetPosition, eAttackCollisionDetectType checkType, JActionFrameEventAttackNormal pAttackNormal)
        {
            bool hasAttack = false;
            Vector3 att_localPosition = pPhysicsObjectScene.LocalPosition;
            Vector3 vecDir = att_localPosition - this.AttackPosition;
            // The object's local bound maximum on x serves as its radius, so a hit needs distance
            // < range + radius; e.g. range 50, radius 30 and distance 70 gives 70 < 80, a hit.
            float Radius = pPhysicsObjectScene.LocalBoundMax.x;
            switch (checkType)
            {
                // Point-type checks flatten the direction but never count as a hit here.
                case eAttackCollisionDetectType.C9CAT_POINT:
                    vecDir.y = 0f;
                    hasAttack = false;
                    break;
                // Bomb and bone checks both measure from AttackPosition.
                case eAttackCollisionDetectType.C9CAT_BOMB:
                    if (vecDir.magnitude < fAttackRange + Radius)
                    {
                        hasAttack = true;
                    }
                    break;
                case eAttackCollisionDetectType.C9CAT_BONE:
                    if (vecDir.magnitude < fAttackRange + Radius)
                    {
                        hasAttack = true;
                    }
                    break;
                // A rigidbody check returns false when the object has no rigidbody and otherwise
                // still leaves hasAttack false.
                case eAttackCollisionDetectType.C9CAT_RIGIDBODY:
                    {
                        JGamePawnRigidbody pRigidbody = pPhysicsObjectScene.PawnRigidbody;
                        if (null == pRigidbody)
                        {
                            return false;
                        }
                        break;
                    }
                // Range checks measure from vecTargetPosition instead of AttackPosition, and the
                // direction used for the push below is taken from that point.
                case eAttackCollisionDetectType.C9CAT_RANGE:
                    vecDir = att_localPosition - vecTargetPosition;
                    if (vecDir.magnitude < fAttackRange + Radius)
                    {
                        hasAttack = true;
                    }
                    break;
                default:
                    hasAttack = false;
                    break;
            }
            if (hasAttack)
            {
                C9PhysicsSceneElement physicsElement = C9EventObjectSceneManager.Instance.GetPhysicsElement(pPhysicsObjectScene.Guid);
                if (physicsElement != null)
                {
                    this.Act_AttackPhysicsEffect(physicsElement, pAttackNormal);
                }
                // The hit effect and the effect event have already run when a missing rigidbody
                // makes the method return false, so callers see no hit even though visuals were
                // triggered.
                JGamePawnRigidbody pRigidbody = pPhysicsObjectScene.PawnRigidbody;
                if (null == pRigidbody)
                {
                    return false;
                }
                vecDir.Normalize();
                JGameUtil.GetRotationAngle(vecDir, out var _, out var yRot);
                this.DamagePhysicsObject((int)pPhysicsObjectScene.Guid, yRot);
                // Impulse size is the attack's damage velocity along the normalized hit direction.
                Vector3 AttackDamageVelocity = vecDir * pAttackNormal.AttackValue.AttackDamageVelocity;
                // Launching attack types add an upward component of five times the fly height,
                // e.g. a fly height of 20 adds 100 to y.
                if (pAttackNormal.AttackType == eAvatarAttackType.DownFly || pAttackNormal.AttackType == eAvatarAttackType.KnockDown)
                {
                    AttackDamageVelocity.y += pAttackNormal.AttackValue.AttackFlyFinalHeight * 5f;
                }
                // The body is woken before the impulse so the impulse moves it even if it was
                // asleep.
                pRigidbody.WakeUp(true);
                pRigidbody.ApplyImpulse(AttackDamageVelocity, Vector3.zero);
            }
            return hasAttack;
        }

        /// <summary>
        /// Applies one point of damage to a physics element and destroys it locally when it breaks,
        /// if it is a breakable event object.
        /// </summary>
        public void DamagePhysicsObject(int dwObjectId, float fYRotation)
        {
            C9PhysicsSceneElement physicsElement = C9EventObjectSceneManager.Instance.GetPhysicsElement(dwObjectId);
            if (physicsElement == null)
            {
                return;
            }
            // Stores this avatar as the thrower; AttackContectCharacterPhysicsAttack reads this ID
            // to find who gets credit when the object later strikes characters.
            physicsElement.m_ThrowCharacterID = this.AvatarGuid;
            // Each call removes exactly 1 HP regardless of the attack's strength, so an element's
            // HP is the number of hits it takes to break.
            physicsElement.DecreaseHP(1);
            // Both conditions are needed: a broken element whose event type is not COET_BREAKABLE
            // stays in the scene.
            if (physicsElement.IsBreak() && physicsElement.m_pObjectScene.GetEventType() == C9ObjectEventType.COET_BREAKABLE)
            {
                DestroyObjectScene(dwObjectId, fYRotation);
                // Only the peer with control authority sends the destroy events, so the others
                // learn of it over the network instead of each sending their own.
                if (base.HasControlAuthority)
                {
                    JEventHandler.ExecuteNetworkEvent(JGameEvents.OnNetWorkSendServerType_DestroyPhysics_Object, dwObjectId, physicsElement.m_pObjectScene.LocalPosition);
                    JEventHandler.ExecuteNetworkEvent(JGameEvents.OnProcessEngineParam2Type_DestroyPhysicsObject, dwObjectId, fYRotation);
                }
            }
        }

        /// <summary>
        /// Reports whether any field object lies ahead of the given controller within 200 units and
        /// within 1 degree of its facing; the nearest such object is tracked but only its existence
        /// is returned.
        /// </summary>
        public bool PickCheckAblePhysics(JAvatarActionScriptController pControlManager)
        {
            Vector3 vecDirection = new Vector3(0f, 0f, 1f);
            vecDirection = vecDirection.RotateY(pControlManager.LocalRotationY);
            Vector3 attackPosition = pControlManager.Position;
            JFieldObject target_collider = null;
            // lastDist starts as the search radius and shrinks to each closer candidate's
            // distance, so the loop ends holding the nearest object inside the cone.
            float lastDist = 200f;
            // Vector3.Angle returns degrees, so this is a 1 degree half-angle cone around the
            // facing direction.
            float fAttackAddDirection = 1f;
            List<JFieldObject> list = pControlManager.FieldPhysics.OverlapSphereFieldObjects(attackPosition, lastDist).ToList();
            if (list.Count() <= 0)
            {
                return false;
            }
            foreach (JFieldObject item in list)
            {
                Vector3 vector = item.LocalPosition - attackPosition;
                float magnitude = vector.magnitude;
                vector.Normalize();
                float num = Vector3.Angle(vecDirection, vector);
                // E.g. an object 150 units away and 0.5 degrees off-axis is accepted and lowers
                // lastDist to 150, so only objects closer than 150 can replace it.
                if (magnitude < lastDist && num < fAttackAddDirection)
                {
                    lastDist = magnitude;
                    target_collider = item;
                }
            }
            if (null != target_collider)
            {
                return true;
            }
            return false;
        }

        public void AttackContectCharacterKnockDown(JAvatarActionScriptController pPullingCharacter)
        {
            if (pPullingCharacter.AvatarStatus.DamageStatus.m_KnockDownOtherType == eAvatarKnockDownTargetType.None || pPullingCharacter.AvatarRenderer == null || pPullingCharacter.ActionState.m_LastAttackingMeCharacterID == 0L)
            {
                return;
            }
            this.CurrentField.FindAvatarActionScriptController(pPullingCharacter.ActionState.m_LastAttackingMeCharacterID);
        }

        public void AttackContectObjectBreak(JAvatarActionScriptController pPullingCharacter)
        {
        }

        /// <summary>
        /// Turns a moving physics object into a knockdown attack on the characters it is touching,
        /// credited to the character recorded as its thrower.
        /// </summary>
        public void AttackContectCharacterPhysicsAttack(C9PhysicsSceneElement pPhysicsSceneElement)
        {
            JGamePawnRigidbody pRigidbody = pPhysicsSceneElement.m_pObjectScene.PawnRigidbody;
            JAvatarActionScriptController characterThrowed = this.CurrentField.FindAvatarActionScriptController(pPhysicsSceneElement.m_ThrowCharacterID);
            JFieldObject physics_scene_object = pPhysicsSceneElement.m_pObjectScene;
            if (!pRigidbody || !characterThrowed)
            {
                return;
            }
            // Push strength scales with the body's linear speed, e.g. a speed of 4 gives a damage
            // velocity of 200.
            float speed = pRigidbody.GetLinearVelocity();
            speed *= 50f;
            JActionFrameEventAttackNormal attackNormal = new JActionFrameEventAttackNormal();
            attackNormal.AttackValue.AttackDamageVelocity = speed;
            attackNormal.AttackValue.AttackDamageAcceleration = -100f;
            attackNormal.AttackValue.AttackFlyFinalHeight = 70f;
            attackNormal.AttackValue.AttackFloatTime = 0.3f;
            attackNormal.AttackType = eAvatarAttackType.KnockDown;
            attackNormal.DamageDirection = eAvatarDamageDirection.DownDamage;
            List<long> lstCollidCharacterID = physics_scene_object.GetCollideCharacterIDList();
            foreach (long item in lstCollidCharacterID)
            {
                JAvatarActionScriptController target = this.CurrentField.FindAvatarActionScriptController(item);
                // Skips missing controllers, players, targets whose damage state is neither the
                // zero value nor NORMAL, targets with knockdown disabled and big monsters, so only
                // idle or lightly hit non-player avatars are knocked down.
                if (!target || target.ControllerType == eAvatarControllerType.Player || (target.AvatarStatus.DamageState != 0 && target.AvatarStatus.DamageState != eAvatarDamageState.NORMAL) || target.ActionScript.ActionOption.KnockdownDisable || target.ActionScript.AvatarProperty.IsBigMonster)
                {
                    continue;
                }
                // The attacker-side success handling runs on this controller before the target
                // reacts, so branch changes and hit-stop are applied first.
                this.OnMessage_AttackSucceed(target, bNeedEventFrameProcessAttack: true, attackNormal);
                JAttackTempState attackState = new JAttackTempState
                {
                    Attacker = this,
                    Target = target,
                    FrameEventAttack = attackNormal,
                    ActionAttackType = eAvatarAttackType.KnockDown,
                    TargetDamageDirection = eAvatarDamageDirection.DownDamage,
                    NeedEventFrameProcessAttack = true,
                    NeedTargetActionUpdate = true
                };
                target.OnMessage_Hit(attackState);
                // The object takes one HP of damage for each character it knocks down, e.g. three
                // eligible targets remove 3 HP, and may break partway through the list.
                characterThrowed.DamagePhysicsObject((int)pPhysicsSceneElement.m_pObjectScene.Guid, 0f);
            }
        }

        /// <summary>
        /// Ray used for shooting; MakePickRayForShot and the two properties below write into this
        /// same _shotRay field.
        /// </summary>
        public Ray ShotRay => _shotRay;

        public Vector3 ShotRayPoint
        {
            get
            {
                return _shotRay.origin;
            }
            set
            {
                // Assigns the field's members in place; Unity's Ray normalizes the direction on
                // assignment, so ShotRayDirection reads back a unit vector.
                _shotRay.origin = value;
            }
        }

        public Vector3 ShotRayDirection
        {
            get
            {
                return _shotRay.direction;
            }
            set
            {
                _shotRay.direction = value;
            }
        }

        /// <summary>
        /// Picks where an NPC's shot starts (fire bone, weapon or own transform) and where it aims
        /// (lock-on target, locked position, bone axis or a default forward direction).
        /// </summary>
        public void DecideShotStartEndPositionNPC(JActionFrameEventAttackSingleShot pFrameEventAttackBow, out Vector3 vecOutShotStartPos, out Vector3 vecOutShotEndPos)
        {
            Matrix4x4 wristMat = default(Matrix4x4);
            vecOutShotStartPos = this.Position;
            vecOutShotEndPos = this.Position;
            // Without a fire bone name the shot starts at the current weapon, or at the avatar's
            // own transform when no weapon is held.
            if (string.IsNullOrEmpty(pFrameEventAttackBow.BowFireBoneName))
            {
                JItem currentWeapon = this.ItemInventory.CurrentWeapon;
                vecOutShotStartPos = ((null != currentWeapon) ? currentWeapon.transform.position : base.transform.position);
            }
            else
            {
                bool useDefaultPos = false;
                if (this.AvatarAnimator.IsLoadBone())
                {
                    // The bone index is resolved once and cached on the frame event, so later
                    // calls skip the name lookup; a name that is not found stays -1 and is looked
                    // up again each time.
                    if (pFrameEventAttackBow.BowFireBoneIndex == -1)
                    {
                        pFrameEventAttackBow.BowFireBoneIndex = this.AvatarAnimator.GetBoneIndex(pFrameEventAttackBow.BowFireBoneName);
                    }
                    if (pFrameEventAttackBow.BowFireBoneIndex != -1)
                    {
                        // The bone matrix is multiplied by the renderer's local-to-world matrix to
                        // put the bone in world space; its translation becomes the start point.
                        wristMat = this.AvatarAnimator.GetBoneMatrixResult(pFrameEventAttackBow.BowFireBoneIndex) * this.AvatarRenderer.transform.localToWorldMatrix;
                        vecOutShotStartPos = wristMat.GetLoc();
                    }
                    else
                    {
                        useDefaultPos = true;
                    }
                }
                else
                {
                    useDefaultPos = true;
                }
                if (useDefaultPos)
                {
                    JItem currentWeapon2 = this.ItemInventory.CurrentWeapon;
                    vecOutShotStartPos = ((null != currentWeapon2) ? currentWeapon2.transform.position : base.transform.position);
                }
            }
            bool bNomalTarget = false;
            switch (pFrameEventAttackBow.LockOnType)
            {
                case eActionScriptArrowLockOnType.None:
                    bNomalTarget = true;
                    break;
                case eActionScriptArrowLockOnType.Current:
                    {
                        // Aims at the current target's renderer centre; if the target cannot be
                        // found, the default direction is used.
                        JAvatarActionScriptController currentTarget = this.CurrentField.FindAvatarActionScriptController(this.TargetCharacterID);
                        if (currentTarget != null && currentTarget.Avatar != null)
                        {
                            vecOutShotEndPos = currentTarget.AvatarRenderer.CenterPosition;
                        }
                        else
                        {
                            bNomalTarget = true;
                        }
                        break;
                    }
                // Uses the position stored in ActionState when locking on, falling back to the
                // default direction when no target ID is set.
                case eActionScriptArrowLockOnType.Locked:
                    if (this.TargetCharacterID == 0L)
                    {
                        bNomalTarget = true;
                    }
                    else
                    {
                        vecOutShotEndPos = ActionState.m_vecLockedTargetPosition;
                    }
                    break;
                // Builds the aim axis from the bone matrix's first three rows weighted by
                // FireAxis, moves the start FireDist along it and aims 1000 units further.
                case eActionScriptArrowLockOnType.Bone:
                    if (pFrameEventAttackBow.BowFireBoneIndex != -1)
                    {
                        // If bones are not loaded but an index was cached by an earlier call,
                        // wristMat is still all zero, so the axis is zero, start equals end, and
                        // the distance check below switches to the default direction.
                        Vector3 right = new Vector3(wristMat.m00, wristMat.m01, wristMat.m02) * pFrameEventAttackBow.FireAxis.x;
                        Vector3 up = new Vector3(wristMat.m10, wristMat.m11, wristMat.m12) * pFrameEventAttackBow.FireAxis.y;
                        Vector3 front = new Vector3(wristMat.m20, wristMat.m21, wristMat.m22) * pFrameEventAttackBow.FireAxis.z;
                        Vector3 normalizedAxisVector = right + up + front;
                        vecOutShotStartPos += normalizedAxisVector * pFrameEventAttackBow.FireDist;
                        vecOutShotEndPos = vecOutShotStartPos + normalizedAxisVector * 1000f;
                    }
                    else
                    {
                        bNomalTarget = true;
                    }
                    break;
            }
            // Any aim point closer than 100 units to the start, e.g. a target standing 60 units
            // away, is replaced by the default direction so the shot still has a usable heading.
            if (Vector3.Distance(vecOutShotStartPos, vecOutShotEndPos) < 100f)
            {
                bNomalTarget = true;
            }
            if (bNomalTarget)
            {
                Vector3 dir2;
                dir2 = pFrameEventAttackBow.FireAxis;
                dir2 = dir2.RotateY(this.LocalRotationY);
                // FireAxis is turned by the avatar's yaw, then pitched by VerticalAngle converted
                // from degrees to radians, e.g. 30 degrees becomes about 0.5236; the end point is
                // 1000 units along it.
                dir2 = dir2.RotateX(pFrameEventAttackBow.VerticalAngle * ((float)Math.PI / 180f));
                vecOutShotEndPos = vecOutShotStartPos + dir2 * 1000f;
            }
        }

        /// <summary>
        /// Builds a ray whose origin is the point and whose direction points from the world origin
        /// through it, e.g. (0,0,10) gives direction (0,0,1); a zero vector yields a zero
        /// direction.
        /// </summary>
        public void ComputePickRay(Vector3 pos, out Vector3 vecOutRayPos, out Vector3 vecOutRayDir)
        {
            vecOutRayPos = pos;
            vecOutRayDir = pos.normalized;
        }

        /// <summary>
        /// Fills _shotRay from the client camera's screen-point ray; without a camera it returns
        /// false and leaves the ray as it was.
        /// </summary>
        public bool MakePickRayForShot()
        {
            JClientCamera clientCamera = this.ClientCamera;
            if (null == clientCamera)
            {
                return false;
            }
            Ray ray = clientCamera.ScreenPointToRay();
            _shotRay.origin = ray.origin;
            _shotRay.direction = ray.direction;
            return true;
        }

        public void MakePickRay(Vector2 ptScreenPoint)
        {
        }

        public void MakePickRayForShot(Vector3 pos)
        {
            ComputePickRay(pos, out Vector3 vecOutRayPos, out Vector3 vecOutRayDir);
            _shotRay.origin = vecOutRayPos;
            _shotRay.direction = vecOutRayDir;
        }

        /// <summary>
        /// Called on the attacker after a hit lands: moves to a follow-up action chart if a
        /// matching branch's timing window is open, applies the attack's hit-stop delay and
        /// optionally spawns the hit effect.
        /// </summary>
        public void OnMessage_AttackSucceed(JAvatarActionScriptController target, bool bNeedEventFrameProcessAttack, JActionFrameEventAttackNormal frameEvent)
        {
            int currentFrame = this.AvatarAnimator.CurrentFrame;
            foreach (JActionBranch actionBranch in this.ActiveActionChart.ActionBranches)
            {
                JActionBranch.NTimingCondition timingCondition = actionBranch.TimingCondition;
                // Only branches whose input condition equals this hard-coded input value are
                // considered, and only the first such branch counts.
                if (actionBranch.InputCondition.Input == 17179869184L)
                {
                    if (!CheckBranchFrame(currentFrame, timingCondition.InputStartTime, timingCondition.InputEndTime, timingCondition.InputTiming))
                    {
                        // A failed timing check ends the search, so later branches with the same
                        // input are never tried.
                        break;
                    }
                    if (actionBranch.TargetAction.AIActionCode != 0 && this.IsAIObjectType)
                    {
                        this.onMessageAttackSucceedImpl_NextAIActionChart(actionBranch);
                    }
                    else
                    {
                        this.onMessageAttackSucceedImpl_NextActionChart(actionBranch);
                    }
                    break;
                }
            }
            // Hit-stop is applied to the attacker on every call, even when no branch matched.
            this.AvatarAnimator.SetDelayFrame(frameEvent.AttackValue.DelayFrame, frameEvent.AttackValue.DelayTimeScale);
            if (bNeedEventFrameProcessAttack)
            {
                // The effect is spawned from the attacker's attack position toward the target's
                // damage position.
                this.SpawnAttackEffect(this.CollisionDetector.AttackPosition, target.CollisionDetector.DamagePosition, target, frameEvent);
            }
        }

        /// <summary>
        /// Queues the branch's AI chart either for the end of the current action or, if not
        /// waiting, by name through the frame event info; the queued path only works when this
        /// controller is an AI controller that knows the chart's code.
        /// </summary>
        private void onMessageAttackSucceedImpl_NextAIActionChart(JActionBranch branch)
        {
            if (branch.StateCondition.WaitActionEnd)
            {
                if (this is JAvatarActionScriptAIController aiController && aiController.FindAIActionChart(branch.TargetAction.AIActionCode) is JAIActionChart aiActionChart && aiController != null)
                {
                    aiController.SetNextAIActionChartOnEndAction(aiActionChart.Hashcode, branch.TargetAction.BlendFrame);
                }
            }
            else
            {
                this.AvatarAnimator.FrameEventInfo.NextAIActionChartName = branch.TargetAction.AIActionName;
            }
        }

        /// <summary>
        /// Sets the next action chart to take over when the current action ends, or, if not
        /// waiting, requests an immediate change by name through the animator.
        /// </summary>
        private void onMessageAttackSucceedImpl_NextActionChart(JActionBranch branch)
        {
            if (branch.StateCondition.WaitActionEnd)
            {
                this.ActionManager.NextActionChart = this.FindActionChart(branch.TargetAction.ActionName);
            }
            else
            {
                this.AvatarAnimator.SetChangeFrameEventActionName(branch.TargetAction.ActionName);
            }
        }

        /// <summary>
        /// The branch passes if its timing is Immediately, or if either the current frame or the
        /// animator's m_nPreAnimationFrame falls inside the start and end window.
        /// </summary>
        private bool CheckBranchFrame(int currentFrame, int startFrame, int endFrame, eActionChartBranch_InputTiming inputTiming)
        {
            bool flag = false;
            if (inputTiming == eActionChartBranch_InputTiming.Immediately)
            {
                flag = true;
            }
            if (JUtil.InRangeFrame(startFrame, endFrame, currentFrame))
            {
                flag = true;
            }
            // Checking m_nPreAnimationFrame as well lets the branch pass when only that frame
            // falls inside the window.
            if (JUtil.InRangeFrame(startFrame, endFrame, this.AvatarAnimator.m_nPreAnimationFrame))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Applies an attack to this avatar, the target, once per attacker's target list, reacting
        /// locally and sending the result over the network when required.
        /// </summary>
        public void OnMessage_Hit(JAttackTempState attackParam)
        {
            JAvatarActionScriptController attacker = attackParam.Attacker;
            JActionFrameEventAttackNormal frameEvent = attackParam.FrameEventAttack;
            _ = attackParam.TargetActionSituation;
            List<long> attackDamageTargetList = attacker._attackDamageTargetList;
            // Dead, invincible, chest and shrine characters ignore hits entirely and are not added
            // to the attacker's list.
            if (this.NetData.HP <= 0 || this.IsInvincibleSituation() || NetData.DataInfo.IsChestCharacter || NetData.DataInfo.IsShrineCharacter)
            {
                return;
            }
            // The list belongs to the attacker, so one attack damages each target only once until
            // the attacker clears the list.
            if (!attackDamageTargetList.Contains(AvatarGuid))
            {
                bool IsHitAttackTarget = attacker.IsAttackable(this);
                if (IsHitAttackTarget)
                {
                    attackDamageTargetList.Add(this.AvatarGuid);
                    // A grabbed avatar is recorded as hit but gets no flags, hit-stop or reaction.
                    if (this.ActionGrab.SourceAvatarID != 0L)
                    {
                        return;
                    }
                    onMessageHit_SetFlags(attacker);
                    onMessageHit_Effect(attacker, frameEvent);
                }
                // A frame event with action code 0 still gets its reaction applied here but is
                // never sent over the network.
                bool Ismsg = frameEvent.GetActionCode() == 0;
                // The reaction runs when the event has code 0, when the attacker controls its
                // side, or when this target controls itself and the attack is a guard crash.
                if (Ismsg || attacker.HasControlAuthority || HasControlAuthority && attackParam.GuardCrashDamage)
                {
                    onMessageHit_AttackType(attackParam);
                    if (attackParam.NeedTargetActionUpdate)
                    {
                        onMessageHit_ChangeActionChart(attacker, attackParam.TargetDamageDirection, attackParam.GuardCrashDamage);
                    }
                    // onMessageHit_AttackType may have rewritten attackParam for stunned targets,
                    // so the chart change and the message use the adjusted type, direction and
                    // guard-crash flag.
                    if (!Ismsg)
                    {
                        onMessageHit_NetSend(attackParam, attacker, frameEvent);
                    }
                }
                // Stun is sent only by the peer that controls this target, and only for targets
                // the attacker was allowed to hit.
                if (base.HasControlAuthority && IsHitAttackTarget)
                {
                    SendStunValue(this, frameEvent.AttackValue.StunValue, frameEvent.AttackValue.StunTime);
                }
                if (attacker.HasControlAuthority)
                {
                    JLogger.ColorWrite(eLogColor.BLUE, "Player -> Monster 공격 성공 // Target Chracter ID : {0}", AvatarGuid);
                }
                else
                {
                    JLogger.ColorWrite(eLogColor.BLUE, "Monster -> Player 공격 성공 // Target Chracter ID : {0}", AvatarGuid);
                }
            }
        }

        /// <summary>
        /// Hit-stop on the target applies only when the attacker is controlled locally and the
        /// target's properties allow damage delay.
        /// </summary>
        private void onMessageHit_Effect(JAvatarActionScriptController attacker, JActionFrameEventAttackNormal frameEvent)
        {
            if (attacker.HasControlAuthority && !ActionScript.AvatarProperty.NoDamageFrameDelay)
            {
                AvatarAnimator.SetDelayFrame(frameEvent.AttackValue.DelayFrame, frameEvent.AttackValue.DelayTimeScale);
            }
        }

        /// <summary>
        /// Records on this avatar's hit-type mask whether a player or locally controlled attacker
        /// struck it from behind (mask 1) or while it was knocked down (mask 2).
        /// </summary>
        private void onMessageHit_SetFlags(JAvatarActionScriptController attacker)
        {
            if (attacker.IsPlayerObjectType || attacker.HasControlAuthority)
            {
                if (!IsFrontSide(attacker, this))
                {
                    JBitMask.SetMask(ref m_AttackHitType, 1);
                }
                if (this.AvatarStatus.DamageState == eAvatarDamageState.KNOCKDOWN)
                {
                    JBitMask.SetMask(ref m_AttackHitType, 2);
                }
            }
        }

        /// <summary>
        /// Writes the attack's damage values into this avatar's locomotion and damage status, then
        /// applies the reaction for the attack type.
        /// </summary>
        private void onMessageHit_AttackType(JAttackTempState attackParam)
        {
            JActionFrameEventAttackValue pAttackNormal = attackParam.FrameEventAttack.AttackValue;
            JAvatarActionScriptController Attacker = attackParam.Attacker;
            eAvatarAttackType hitType = attackParam.TargetActionAttackType;
            if (null == Attacker || pAttackNormal == null)
            {
                return;
            }
            // A stunned target always takes a plain frontal hit with a forced action update and no
            // guard crash; these values are written back into attackParam for the caller.
            if (this.AvatarStatus.DamageState == eAvatarDamageState.STUN)
            {
                hitType = (attackParam.TargetActionAttackType = eAvatarAttackType.Normal);
                attackParam.NeedTargetActionUpdate = true;
                attackParam.TargetDamageDirection = eAvatarDamageDirection.NormalDown;
                attackParam.GuardCrashDamage = false;
            }
            // After the stun override, an attack type of None leaves the avatar's state untouched.
            if (hitType == eAvatarAttackType.None)
            {
                return;
            }
            Vector3 attackDirection = this.computeAttackDirection(Attacker, pAttackNormal);
            this.AvatarLocomotion.BodyState.DamageDirection = attackDirection;
            this.AvatarLocomotion.InputForce = new Vector3(0f, 0f, 0f);
            // Remembers the attacker's ID for later knockdown-contact handling.
            this.ActionState.m_LastAttackingMeCharacterID = Attacker.Guid;
            this.AvatarLocomotion.BodyState.DamageVelocity = pAttackNormal.AttackDamageVelocity;
            this.AvatarLocomotion.BodyState.DamageAcceleration = pAttackNormal.AttackDamageAcceleration;
            this.AvatarStatus.DamageStatus.m_fSlamSpeed = pAttackNormal.SlamSpeed;
            // Any nonzero slam speed marks the hit as a slam, and only then are float height and
            // time copied.
            this.AvatarStatus.DamageStatus.IsSlamming = !(this.AvatarStatus.DamageStatus.m_fSlamSpeed == 0f);
            this.AvatarStatus.DamageStatus.m_bSpining = pAttackNormal.SpinAttack;
            this.AvatarStatus.DamageStatus.m_KnockDownOtherType = pAttackNormal.KnockDownOtherType;
            if (this.AvatarStatus.DamageStatus.IsSlamming)
            {
                this.AvatarStatus.DamageStatus.m_fSlamFloatHeight = pAttackNormal.AttackFlyFinalHeight;
                this.AvatarStatus.DamageStatus.m_fSlamFloatTime = pAttackNormal.AttackFloatTime;
            }
            switch (hitType)
            {
                case eAvatarAttackType.Normal:
                    this.onMessageHit_AttackTypeImpl_AttackNormal();
                    break;
                case eAvatarAttackType.Push:
                    this.onMessageHit_AttackTypeImpl_AttackPush();
                    break;
                case eAvatarAttackType.KnockDown:
                    this.onMessageHit_AttackTypeImpl_Knockdown(pAttackNormal, attackDirection);
                    break;
                case eAvatarAttackType.DownFly:
                    this.onMessageHit_AttackTypeImpl_DownFly(attackParam, attackDirection);
                    break;
                case eAvatarAttackType.Down:
                    this.onMessageHit_AttackTypeImpl_Down(attackParam);
                    break;
                case eAvatarAttackType.Catch:
                case eAvatarAttackType.TagetCatch:
                    this.onMessageHit_AttackTypeImpl_Catch();
                    break;
                case eAvatarAttackType.FlyInAttack:
                    this.onMessageHit_AttackTypeImpl_FlyInAttack(attackParam, attackDirection);
                    break;
                case eAvatarAttackType.Fire:
                    this.onMessageHit_AttackTypeImpl_Fire(attackParam, attackDirection);
                    break;
                case eAvatarAttackType.Ice:
                    this.onMessageHit_AttackTypeImpl_Ice(attackParam);
                    break;
                case eAvatarAttackType.Rigid:
                    this.onMessageHit_AttackTypeImpl_Rigid(pAttackNormal, attackDirection);
                    break;
            }
            // Float height is cleared after the type handler runs, so a handler that ends a slam
            // also drops the leftover height.
            if (!this.AvatarStatus.DamageStatus.IsSlamming)
            {
                this.AvatarStatus.DamageStatus.m_fSlamFloatHeight = 0f;
            }
        }

        /// <summary>
        /// Plays the damage action chart for the hit direction, updates the damage status and
        /// breaks any ice freeze, then resets animation speed and the hook target.
        /// </summary>
        private void onMessageHit_ChangeActionChart(JAvatarActionScriptController Attacker, eAvatarDamageDirection ActionDamageDirection, bool bGuardCrashDamage)
        {
            // A guard crash uses the manager's guard-crash chart when one exists; otherwise the
            // direction picks the chart by name, and None changes nothing.
            if (bGuardCrashDamage && null != this.ActionManager.GuardCrashActionChart)
            {
                this.ChangeActionChart(this.ActionManager.GuardCrashActionChart);
            }
            else
            {
                switch (ActionDamageDirection)
                {
                    case eAvatarDamageDirection.NormalDown:
                        this.ChangeActionChart("DAMAGE_D");
                        break;
                    case eAvatarDamageDirection.NormalLeft:
                        this.ChangeActionChart("DAMAGE_L");
                        break;
                    case eAvatarDamageDirection.NormalRight:
                        this.ChangeActionChart("DAMAGE_R");
                        break;
                    case eAvatarDamageDirection.NormalUp:
                        this.ChangeActionChart("DAMAGE_U");
                        break;
                    case eAvatarDamageDirection.DownDamage:
                        this.ChangeActionChart("DOWN_DAMAGE");
                        break;
                    case eAvatarDamageDirection.FlyingDamage:
                        this.ChangeActionChart("DAMAGE_THROW_A");
                        break;
                    case eAvatarDamageDirection.Rigid:
                        this.ChangeActionChart("DAMAGE_RIGID");
                        break;
                }
            }
            // AI avatars hit with no direction return to damage state NONE; everyone else gets
            // action status 32.
            if (ActionDamageDirection == eAvatarDamageDirection.None && this.IsAIObjectType)
            {
                this.AvatarStatus.DamageState = eAvatarDamageState.NONE;
            }
            else
            {
                this.SetActionStatus(32);
            }
            // A frozen avatar with ice remaining has its ice broken, from the attacker's attack
            // position when an attacker exists.
            if (this.AvatarRenderer.GetAnimationFreeze() && this.AvatarRenderer.GetIceRate() > 0f)
            {
                if (Attacker && this.AvatarRenderer)
                {
                    this.AvatarAnimator.EventFrameProcessIceBreak(Attacker.CollisionDetector.AttackPosition, base.Position, this.AvatarRenderer);
                }
                else if (this.AvatarRenderer != null)
                {
                    // Without an attacker the break is aimed from 10 units below the avatar's own
                    // damage position.
                    Vector3 fallbackAttackPosition = this.Avatar.CollisionDetector.DamagePosition;
                    fallbackAttackPosition.y -= 10f;
                    this.AvatarAnimator.EventFrameProcessIceBreak(fallbackAttackPosition, this.Avatar.CollisionDetector.DamagePosition, this.AvatarRenderer);
                }
            }
            this.AvatarAnimator.UpdateAddKeyFrameAnimation();
            this.AvatarAnimator.CurrentAnimationSpeed = 1f;
            // Clears the hook target, so a hit interrupts any hook this avatar was controlling.
            this.HookTargetControl = 0L;
        }

        /// <summary>
        /// Broadcasts the final damage result with both avatar IDs, the frame event's action code
        /// and index, both positions, the target's yaw, attack type and direction as integers, and
        /// the two flags.
        /// </summary>
        private void onMessageHit_NetSend(JAttackTempState attackParam, JAvatarActionScriptController attacker, JActionFrameEventAttackNormal frameEvent)
        {
            JMESSAGE_SET_DAMAGE_ACTION damageActionMessage = new JMESSAGE_SET_DAMAGE_ACTION(this.Avatar.AvatarID, attacker.Avatar.AvatarID, frameEvent.GetActionCode(), frameEvent.GetFrameEventIndex(), this.Position, attacker.Position, this.AvatarLocomotion.TargetLocalRotationY, (int)attackParam.TargetActionAttackType, (int)attackParam.TargetDamageDirection, attackParam.NeedTargetActionUpdate, attackParam.GuardCrashDamage);
            JEventHandler.ExecuteNetworkEvent(JGameEvents.OnMessageType_SetDamageAction, damageActionMessage);
        }

        /// <summary>
        /// Normal hits stop the avatar in place by zeroing the damage velocity and acceleration
        /// that onMessageHit_AttackType just copied in.
        /// </summary>
        private void onMessageHit_AttackTypeImpl_AttackNormal()
        {
            this.AvatarLocomotion.BodyState.DamageVelocity = 0f;
            this.AvatarLocomotion.BodyState.DamageAcceleration = 0f;
            this.AvatarStatus.DamageState = eAvatarDamageState.NORMAL;
        }
    }
}
