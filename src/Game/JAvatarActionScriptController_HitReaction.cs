/*
 * Turns incoming hits into avatar damage states and then advances those states every frame until
 * the avatar recovers, dies or changes state again. The onMessageHit_AttackTypeImpl_* handlers
 * read the hit's attack values and direction. They set fly height and time, push velocity, facing
 * and AvatarStatus.DamageState. updateDamageMain then sends each frame to one updateDamage_*
 * routine for the current state. Push-based states share ProcessDamagePulling, which moves the
 * body along BodyState.DamageDirection until DamageVelocity runs out. The rest of the file handles
 * death (SetDead), hit-effect placement, material lookups and thin accessors over Avatar.NetData.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    public partial class JAvatarActionScriptController : JPawnController
    {
        private void onMessageHit_AttackTypeImpl_AttackPush()
        {
            // Only the state changes here. The actual shove happens later in updateDamage_Pull
            // through ProcessDamagePulling, using whatever DamageVelocity and DamageAcceleration
            // hold at that time.
            AvatarStatus.DamageState = eAvatarDamageState.PULL;
        }

        private void onMessageHit_AttackTypeImpl_Knockdown(JActionFrameEventAttackValue attackValue, Vector3 vecAttackDirection)
        {
            // Flight starts from the current height. The facing is a fixed 180 degrees, so
            // vecAttackDirection has no effect on this attack type.
            AvatarStatus.SetFlyValues(Avatar.Position.y, attackValue.AttackFlyFinalHeight, attackValue.AttackFloatTime);
            AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
            float num = 180f;
            AvatarLocomotion.SetTargetLocalRotation(num, false);
        }

        private void onMessageHit_AttackTypeImpl_DownFly(JAttackTempState attackParam, Vector3 vecAttackDirection)
        {
            JActionFrameEventAttackValue attackValue = attackParam.FrameEventAttack.AttackValue;
            // Heavier avatars fly lower. Every unit of weight above 50 takes one unit off the
            // final height, and the result is clamped at 0. For example, weight 70 with height 40
            // gives 20, and weight 70 with height 10 gives 0. Weight 50 or below keeps the full
            // height.
            float weight = Avatar.GetWeight();
            float num = attackValue.AttackFlyFinalHeight;
            float num2 = 50f;
            if (weight > num2)
            {
                num = attackValue.AttackFlyFinalHeight - (weight - num2);
                if (num < 0f)
                {
                    num = 0f;
                }
            }

            AvatarStatus.SetFlyValues(Avatar.Position.y, num, attackValue.AttackFloatTime);
            // This gives the angle in degrees between the hit direction and +X, from 0 to 180, so
            // it expects a unit-length direction. A negative x mirrors it to 360 minus the angle.
            // The extra 180 then turns the avatar to face back along the hit. For example, (1,0,0)
            // gives 180 and (-1,0,0) gives 360.
            float num3 = Mathf.Acos(Vector3.Dot(vecAttackDirection, Vector3.right)) * 57.29578f;
            if (vecAttackDirection.x < 0f)
            {
                num3 = 360f - num3;
            }

            num3 += 180f;
            AvatarLocomotion.SetTargetLocalRotation(num3, false);
            attackParam.NeedTargetActionUpdate = true;
            AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
        }

        private void onMessageHit_AttackTypeImpl_Down(JAttackTempState attackParam)
        {
            // A down hit stops any remaining push.
            AvatarLocomotion.BodyState.DamageVelocity = 0f;
            AvatarLocomotion.BodyState.DamageAcceleration = 0f;
            attackParam.NeedTargetActionUpdate = true;
            // A second hit while down (count above 1) or the down time dropping below zero makes
            // updateDamage_Down start the stand-up.
            AvatarStatus.DamageStatus.m_ucDownDamageCount++;
            AvatarStatus.DamageStatus.m_nDownTime--;
        }

        private void onMessageHit_AttackTypeImpl_Catch()
        {
        }

        private void onMessageHit_AttackTypeImpl_FlyInAttack(JAttackTempState attackParam, Vector3 vecAttackDirection)
        {
            JActionFrameEventAttackValue attackValue = attackParam.FrameEventAttack.AttackValue;
            // Only a hit that lands while the target is already airborne changes flight; any other
            // direction just falls through to KNOCKDOWN.
            if (attackParam.TargetDamageDirection == eAvatarDamageDirection.FlyingDamage)
            {
                // Each earlier in-air hit adds 0.1 to the push multiplier, which starts at 0.7. It
                // also takes 0.1 off the height/time multiplier, which starts at 1 and is floored
                // at 0.1. After 3 hits the factors are 1.0 and 0.7, so a 20-unit fly height
                // becomes 14. After 9 or more hits the height/time factor stays at 0.1.
                float num = Mathf.Max(0.7f + 0.1f * AvatarStatus.FlyState.m_ucFlyInDamageCount, 0.1f);
                float num2 = Mathf.Max(1f - 0.1f * AvatarStatus.FlyState.m_ucFlyInDamageCount, 0.1f);
                AvatarLocomotion.BodyState.DamageVelocity = attackValue.FlyAttackDamageVelocity * num;
                AvatarLocomotion.BodyState.DamageAcceleration = attackValue.FlyAttackDamageAcceleration * num;
                // Height is floored at 1 and float time at 0.1, so even a heavily juggled target
                // gets a small hop.
                float num3 = Mathf.Max(attackValue.FlyAttackFlyFinalHeight * num2, 1f);
                float num4 = Mathf.Max(attackValue.FlyAttackFloatTime * num2, 0.1f);
                AvatarStatus.SetFlyValues(Avatar.Position.y, num3, num4);
                // A slam in progress keeps its own copy of the new float values so it uses the
                // shortened arc.
                if (AvatarStatus.DamageStatus.IsSlamming)
                {
                    AvatarStatus.DamageStatus.m_fSlamFloatHeight = num3;
                    AvatarStatus.DamageStatus.m_fSlamFloatTime = num4;
                }

                AvatarStatus.FlyState.m_ucFlyInDamageCount++;
                float num5 = Mathf.Acos(Vector3.Dot(vecAttackDirection, Vector3.right)) * 57.29578f;
                if (vecAttackDirection.x < 0f)
                {
                    num5 = 360f - num5;
                }

                num5 += 180f;
                AvatarLocomotion.SetTargetLocalRotation(num5, false);
            }

            AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
        }

        private void onMessageHit_AttackTypeImpl_Fire(JAttackTempState attackParam, Vector3 vecAttackDirection)
        {
            JLogger.WriteFormat("\ubd88\ubd99\uae30!! (Act_DamageEffect()");
            JActionFrameEventAttackValue attackValue = attackParam.FrameEventAttack.AttackValue;
            AvatarStatus.SetFlyValues(Avatar.Position.y, attackValue.AttackFlyFinalHeight, attackValue.AttackFloatTime);
            float num = Mathf.Acos(Vector3.Dot(vecAttackDirection, Vector3.right)) * 57.29578f;
            if (vecAttackDirection.x < 0f)
            {
                num = 360f - num;
            }

            num += 180f;
            AvatarLocomotion.SetTargetLocalRotation(num, false);
            AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
            // The fire element is only added when the environment manager singleton exists.
            // Without it the hit still knocks the target down.
            JEnviromentManager instance = JEntitySingleton<JEnviromentManager>.Instance;
            if (instance != null)
            {
                instance.AddFireElement(base.Position, 3);
            }
        }

        private void onMessageHit_AttackTypeImpl_Ice(JAttackTempState attackParam)
        {
            JLogger.WriteFormat("\uc5bc\ub9ac\uae30!! (Act_DamageEffect()");
            // Unlike the other handlers, this one leaves DamageState unchanged. It only halts the
            // push and spawns the ice element.
            AvatarLocomotion.BodyState.DamageVelocity = 0f;
            AvatarLocomotion.BodyState.DamageAcceleration = 0f;
            JEnviromentManager instance = JEntitySingleton<JEnviromentManager>.Instance;
            if (instance != null)
            {
                instance.AddIceElement(base.Position, 500f, 30f);
            }

            // Clearing this flag keeps the target from switching to a hit-reaction action for this
            // ice hit.
            attackParam.NeedTargetActionUpdate = false;
        }

        private void onMessageHit_AttackTypeImpl_Rigid(JActionFrameEventAttackValue attackValue, Vector3 vecAttackDirection)
        {
            AvatarStatus.DamageState = eAvatarDamageState.RIGID;
            AvatarStatus.DamageStatus.m_fRigidRemainTime = attackValue.RigidTime;
        }

        public void Act_AttackDefenceEffect(JAvatarActionScriptController pTargetControlManager, eAvatarAttackType TargetActionAttackType, eAvatarDamageDirection ActionDamageDirection, bool bNeedTargetActionUpdate, bool bNeedEventFrameProcessAttack, float fDelayFrame)
        {
            // Only the frame-event path forwards anything: the attacker's attack position and the
            // defender's damage position go to the animator.
            if (bNeedEventFrameProcessAttack)
            {
                AvatarAnimator.EventFrameProcessAttackDefence(CollisionDetector.AttackPosition, pTargetControlManager.CollisionDetector.DamagePosition, pTargetControlManager);
            }
        }

        protected void updateDamageMain()
        {
            // NORMAL and DEAD need no per-frame work. States with no case below, such as NONE,
            // also do nothing here.
            if (AvatarStatus.DamageState == eAvatarDamageState.NORMAL || AvatarStatus.DamageState == eAvatarDamageState.DEAD)
            {
                return;
            }

            switch (AvatarStatus.DamageState)
            {
                case eAvatarDamageState.PULL:
                    updateDamage_Pull();
                    break;
                case eAvatarDamageState.CATCH:
                    updateDamage_Catch();
                    break;
                case eAvatarDamageState.KNOCKDOWN:
                    updateDamage_KnockDown();
                    break;
                case eAvatarDamageState.DOWN:
                    updateDamage_Down();
                    break;
                case eAvatarDamageState.STANDUP:
                    updateDamage_StandUp();
                    break;
                case eAvatarDamageState.DEFENCE_PUSH:
                    Act_DefencePush();
                    break;
                case eAvatarDamageState.ICED:
                    updateDamage_Ice();
                    break;
                case eAvatarDamageState.STUN:
                    updateDamage_Stun();
                    break;
                case eAvatarDamageState.RIGID:
                    updateDamage_Rigid();
                    break;
                case eAvatarDamageState.WALLSTUN:
                    updateDamage_WallStun();
                    break;
                case eAvatarDamageState.HOOK:
                    updateDamage_Hook();
                    break;
            }
        }

        protected void updateDamage_Pull()
        {
            // While the hit animation's delay time is positive, the push is held back, so movement
            // starts only after that pause.
            if (0f < AvatarAnimator.CurrentAnimationDelayTime)
            {
                return;
            }

            ProcessDamagePulling();
        }

        protected void ProcessDamagePulling()
        {
            eAvatarDamageState damageState = AvatarStatus.DamageState;
            // Velocity changes by acceleration times the frame time. For example, velocity 6 with
            // acceleration -10 and _deltaTime 0.1 becomes 5. That is not above 5, so no wall stun;
            // the frame moves 5 * 0.1 = 0.5 along the damage direction, and because 5 > 2 nearby
            // characters and objects are hit.
            AvatarLocomotion.BodyState.DamageVelocity += AvatarLocomotion.BodyState.DamageAcceleration * _deltaTime;
            // A fast push into a wall turns into a wall stun and skips the rest of this frame's
            // movement.
            if (AvatarLocomotion.BodyState.DamageVelocity > 5f && CollisionDetector.IsImpactWall())
            {
                Act_WallStun();
                return;
            }

            if (0f < AvatarLocomotion.BodyState.DamageVelocity)
            {
                // The direction's y is forced to -0.8 every frame, which keeps the pushed body
                // pressed toward the ground.
                AvatarLocomotion.BodyState.DamageDirection.y = -0.8f;
                AvatarLocomotion.InputForce = AvatarLocomotion.BodyState.DamageVelocity * _deltaTime * AvatarLocomotion.BodyState.DamageDirection;
            }
            else
            {
                // STUN and RIGID keep their state when the push runs out, because their own update
                // routines end them by timer. Every other state drops to NONE. The state was read
                // before the velocity update, so Act_WallStun above does not affect this check.
                if (damageState != eAvatarDamageState.STUN && damageState != eAvatarDamageState.RIGID)
                {
                    AvatarStatus.DamageState = eAvatarDamageState.NONE;
                }

                AvatarLocomotion.BodyState.DamageVelocity = 0f;
                AvatarLocomotion.BodyState.DamageAcceleration = 0f;
            }

            // A body still moving faster than 2 acts as a projectile: it can knock down characters
            // it touches and break objects.
            if (2f < AvatarLocomotion.BodyState.DamageVelocity)
            {
                AttackContectCharacterKnockDown(this);
                AttackContectObjectBreak(this);
            }
        }

        protected void Act_DefencePush()
        {
            if (AvatarAnimator.CurrentAnimationDelayTime > 0f)
            {
                return;
            }

            ProcessDamagePulling();
        }

        protected void updateDamage_Down()
        {
            if (!AvatarStatus.IsPitchRotateable)
            {
                // When pitch rotation is not allowed, a short downward ray refreshes
                // VecTerrainNormal. If the ray misses, the last stored normal is kept. maxDistance
                // is reused as the ray's output distance.
                Vector3 position = Position;
                position.y += 5f;
                Vector3 rayDirection = new Vector3(0f, -1f, 0f);
                float maxDistance = 1f;
                Vector3 hitPoint;
                hitPoint = default(Vector3);
                Vector3 hitNormalDirection;
                hitNormalDirection = default(Vector3);
                if (FieldPhysics.RaycastObject(new Ray(position, rayDirection), maxDistance, eCollisionGroupMask.CCGM_RAY_TERRAIN, out hitPoint, out hitNormalDirection, out maxDistance))
                {
                    VecTerrainNormal = hitNormalDirection;
                }
            }

            // The lying body tilts to match the terrain normal. It gets a downward input force
            // only while it is not on the ground.
            AvatarLocomotion.SetAdditionalTargetLocalRotationXZ(VecTerrainNormal.x, VecTerrainNormal.z);
            AvatarLocomotion.InputForce = (AvatarLocomotion.IsGround ? new Vector3(0f, 0f, 0f) : new Vector3(0f, -1f, 0f));
            if (IsDead)
            {
                // A dead avatar stays down until the current animation ends, then moves to DEAD
                // with the DEAD_END action.
                if (AvatarAnimator.GetAnimationEnd())
                {
                    AvatarStatus.DamageState = eAvatarDamageState.DEAD;
                    ChangeActionChart("DEAD_END", true, 0);
                }
            }
            else if (AvatarStatus.DamageStatus.m_nDownTime < 0 || AvatarStatus.DamageStatus.m_ucDownDamageCount > 1)
            {
                // This is where the counters from onMessageHit_AttackTypeImpl_Down take effect:
                // more than one down hit, or down time below zero, ends lying down early.
                SetStandUpAction(FindActionChart("STAND_UP2"), false);
            }
            else if (AvatarAnimator.GetAnimationEnd())
            {
                // Each full DOWN2_A loop uses up one unit of down time, so m_nDownTime sets how
                // many loops run before the stand-up.
                AvatarStatus.DamageStatus.m_nDownTime--;
                ChangeActionChart("DOWN2_A", true, 5);
            }
        }

        protected void SetStandUpAction(JActionChart pActionChart, bool bSet)
        {
            // A player avatar without control authority only stands up when bSet is true. Any
            // other controller type, or the authority owner, stands up at once.
            if (bSet || HasControlAuthority || ControllerType != eAvatarControllerType.Player)
            {
                ChangeActionChart(pActionChart, true, 5);
                AvatarStatus.DamageState = eAvatarDamageState.STANDUP;
                // The network event is sent only by the authority owner and only when bSet is
                // false. A call with bSet set therefore never sends it again.
                if (!bSet && HasControlAuthority && pActionChart != null)
                {
                    JEventHandler.ExecuteNetworkEvent(JGameEvents.OnProcessEngineParam4Type_SetStandUpAction, Avatar.AvatarID, pActionChart.Hashcode, Position);
                }
            }
        }

        protected void updateDamage_StandUp()
        {
            AvatarLocomotion.InputForce = Vector3.zero;
            // Control returns only after the stand-up animation finishes. Until then the avatar is
            // held in place.
            if (AvatarAnimator.GetAnimationInfo().m_bAnimationEnd)
            {
                AvatarStatus.DamageState = eAvatarDamageState.NONE;
            }
        }

        protected void updateDamage_KnockDown()
        {
            if (AvatarAnimator.CurrentAnimationDelayTime > 0f)
            {
                return;
            }

            // The hit-pause from the animation delay applies here too. After it, falling is
            // handled by locomotion, and the flying body can knock down anyone it touches.
            AvatarLocomotion.processFalling();
            AttackContectCharacterKnockDown(this);
        }

        public void processFallDamage()
        {
            // This only records the height at which the fall starts. No damage is applied here.
            AvatarLocomotion.JumpState.FallStartPositionY = Avatar.Position.y;
        }

        protected void updateDamage_Catch()
        {
            // When the state is no longer CATCH, rotation and character collision are restored and
            // the grabber's ID is cleared.
            if (AvatarStatus.DamageState != eAvatarDamageState.CATCH)
            {
                if (Avatar != null)
                {
                    CollisionDetector.SetRotationCalcEnable(true);
                    CollisionDetector.ReSetCharacterCollisionType();
                }

                ActionGrab.SourceAvatarID = 0;
                return;
            }

            JAvatarActionScriptController jAvatarActionScriptController = null;
            if (ActionGrab.SourceAvatarID != 0)
            {
                jAvatarActionScriptController = CurrentField.FindAvatarActionScriptController(ActionGrab.SourceAvatarID);
            }

            // A grabber ID of 0, or one that cannot be found in the current field, releases the
            // avatar: it returns to NONE and gets its normal collision back.
            if (jAvatarActionScriptController == null)
            {
                ActionGrab.SourceAvatarID = 0;
                AvatarStatus.DamageState = eAvatarDamageState.NONE;
                if (Avatar != null)
                {
                    CollisionDetector.ReSetCharacterCollisionType();
                }
            }
        }

        protected void updateDamage_Hook()
        {
        }

        protected void updateDamage_Ice()
        {
            // The ice tint fades linearly as the remaining time drops. For example, a total of 3
            // with 1.5 left gives a rate of 0.5. Nothing in this routine leaves ICED.
            AvatarStatus.DamageStatus.m_fIceRemainTime -= _deltaTime;
            AvatarRenderer.SetAnimationFreeze(bFreeze: true);
            AvatarRenderer.SetIceRate(AvatarStatus.DamageStatus.m_fIceRemainTime / AvatarStatus.DamageStatus.m_fIceTotalTime);
        }

        protected void updateDamage_Stun()
        {
            float deltaTime = _deltaTime;
            // While stun velocity is positive, the avatar is still being pushed. Once velocity
            // drops below 50 the push is cut off and the STUN loop starts, blended over 10.
            if (AvatarLocomotion.BodyState.DamageVelocity > 0f)
            {
                ProcessDamagePulling();
                if (AvatarLocomotion.BodyState.DamageVelocity < 50f)
                {
                    AvatarLocomotion.BodyState.DamageVelocity = 0f;
                    AvatarLocomotion.BodyState.DamageAcceleration = 0f;
                    ChangeActionChart("STUN", true, 10);
                }
            }
            else
            {
                JAvatarAnimator.RAnimationInfo rAnimationInfo = new JAvatarAnimator.RAnimationInfo();
                AvatarAnimator.GetAnimationInfo(rAnimationInfo);
                if (rAnimationInfo.m_bAnimationEnd)
                {
                    // Restarting STUN with blend 0 makes the loop seamless. Coming from another
                    // action, it blends over 10.
                    if (ActiveActionChart.ActionName == "STUN")
                    {
                        ChangeActionChart("STUN", true, 0);
                    }
                    else
                    {
                        ChangeActionChart("STUN", true, 10);
                    }
                }

                AvatarStatus.DamageStatus.m_fStunRemainTime -= deltaTime;
                // Only the control-authority owner ends the stun. It then tells the network that
                // the stun is over.
                if (AvatarStatus.DamageStatus.m_fStunRemainTime <= 0f && AvatarStatus.HasControlAuthority)
                {
                    AvatarStatus.DamageState = eAvatarDamageState.NORMAL;
                    UpdateResetStun();
                    JEventHandler.ExecuteNetworkEvent(JGameEvents.OnProcessEngineParam2Type_SetStunValue, AvatarGuid, 3, 0f);
                }
            }
        }

        public void Act_WallStun()
        {
            // A bounced flyer gets only 0.1 seconds of stun and keeps half its speed. Any other
            // avatar is stunned for 1 second and stopped.
            bool flag = AvatarStatus.FlyState.m_bFlyWallBounded;
            AvatarStatus.DamageStatus.m_fRigidRemainTime = (flag ? 0.1f : 1f);
            AvatarLocomotion.BodyState.DamageVelocity *= (flag ? 0.5f : 0f);
            Vector3 wallContactNormal = CollisionDetector.GetWallContactNormal();
            // Atan2 turns the wall contact normal into a yaw angle in radians, and the avatar is
            // set to that facing.
            float num = Mathf.Atan2(0f - wallContactNormal.x, wallContactNormal.z);
            AvatarLocomotion.RotationY = num;
            AvatarStatus.DamageState = eAvatarDamageState.WALLSTUN;
            ChangeActionChart("DAMAGE_RIGID", true, 5);
        }

        protected void updateDamage_WallStun()
        {
            if (AvatarAnimator.CurrentAnimationDelayTime > 0f)
            {
                return;
            }

            float deltaTime = _deltaTime;
            AvatarStatus.DamageStatus.m_fRigidRemainTime -= deltaTime;
            // When the stun ends, a bounced flyer is thrown back off the wall. Otherwise the
            // avatar returns to WAIT.
            if (AvatarStatus.DamageStatus.m_fRigidRemainTime <= 0f)
            {
                if (AvatarStatus.FlyState.m_bFlyWallBounded)
                {
                    AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
                    ChangeActionChart("DAMAGE_THROW2_A", true, 10);
                    // This reflects the damage direction off the wall using d + 2*dot(-d, n)*n
                    // with a unit normal n. For example, d = (1,0,0) against n = (-1,0,0) gives
                    // (-1,0,0).
                    AvatarLocomotion.BodyState.DamageDirection += 2f * Vector3.Dot(-AvatarLocomotion.BodyState.DamageDirection, CollisionDetector.GetWallContactNormal()) * CollisionDetector.GetWallContactNormal();
                    AvatarLocomotion.BodyState.DamageDirection.Reflect(CollisionDetector.GetWallContactNormal());
                    float num = Mathf.Atan2(-AvatarLocomotion.BodyState.DamageDirection.x, AvatarLocomotion.BodyState.DamageDirection.z);
                    // The avatar faces opposite to its new travel direction. The angle is in
                    // radians, and PI is added for the half-turn. It then gets a short hop of
                    // height 50 lasting 0.1.
                    AvatarLocomotion.SetTargetLocalRotation(num + (float)Math.PI, true);
                    AvatarStatus.SetFlyValues(Position.y, 50f, 0.1f);
                }
                else
                {
                    AvatarStatus.DamageState = eAvatarDamageState.NONE;
                    ChangeActionChart("WAIT", true, 10);
                }
            }
            else if (AvatarAnimator.GetAnimationInfo().m_bAnimationEnd)
            {
                ChangeActionChart("DAMAGE_RIGID", true, 5);
            }
        }

        protected void updateDamage_Rigid()
        {
            if (AvatarAnimator.CurrentAnimationDelayTime > 0f)
            {
                return;
            }

            float deltaTime = _deltaTime;
            AvatarStatus.DamageStatus.m_fRigidRemainTime -= deltaTime;
            // The action option can turn off the push, leaving a rigid avatar standing still while
            // its timer runs.
            if (!NetData.ActionScript.ActionOption.PushDamageDisable)
            {
                ProcessDamagePulling();
            }

            int num = 0;
            // Both the move back to WAIT and the replay of DAMAGE_RIGID blend over 20.
            if (AvatarStatus.DamageStatus.m_fRigidRemainTime <= 0f)
            {
                num = 20;
                AvatarStatus.DamageState = eAvatarDamageState.NONE;
                ChangeActionChart("WAIT", true, num);
            }
            else if (AvatarAnimator.GetAnimationInfo().m_bAnimationEnd)
            {
                num = 20;
                ChangeActionChart("DAMAGE_RIGID", true, num);
            }
        }

        public void SetDead(bool bAttackKill = true, int uiActionCode = 0)
        {
            // Chests, shrines and village NPCs never enter the death flow.
            if (null == Avatar || Avatar.IsChestCharacter || Avatar.IsShrineCharacter || Avatar.IsVillageNPCCharacter)
            {
                return;
            }

            if (Avatar.IsMonsterBossCharacter)
            {
                JSoundManager.Instance.PlayEffect("BossKill.wav", 1f, 0);
            }

            AvatarStatus.DeadState.m_bDead = true;
            AvatarStatus.RemoveAllAbnormalStates();
            // An avatar that is already knocked down, down or dead keeps its current motion. It
            // only gets the dead flag and the cleanup below.
            if (AvatarStatus.DamageState != eAvatarDamageState.KNOCKDOWN && AvatarStatus.DamageState != eAvatarDamageState.DEAD && AvatarStatus.DamageState != eAvatarDamageState.DOWN)
            {
                // A uiActionCode of 0 means the default DEAD_DOWN chart, looked up by the hash of
                // its name.
                JActionChart jActionChart = FindActionChart((uiActionCode == 0) ? JGameUtil.ComputeHashCode("DEAD_DOWN") : uiActionCode);
                if (jActionChart != null)
                {
                    ChangeActionChart(jActionChart, true, 0);
                    AvatarStatus.DamageState = eAvatarDamageState.DEAD;
                }
                else
                {
                    // Without a death chart, the body is launched as a knockdown instead. Velocity
                    // 3 with acceleration -3.5 runs out after about 0.86 seconds, and the hop is
                    // height 1 over 0.1.
                    AvatarLocomotion.BodyState.DamageVelocity = 3f;
                    AvatarLocomotion.BodyState.DamageAcceleration = -3.5f;
                    AvatarStatus.SetFlyValues(Position.y, 1f, 0.1f);
                    if (bAttackKill)
                    {
                        // A damage direction longer than 0.1 (squared length over 0.01) turns the
                        // body away from it. The angle here is measured from +Z, and the modulo
                        // keeps it in 0 to 360. A shorter direction just negates the current
                        // target rotation.
                        if (0.01f < AvatarLocomotion.BodyState.DamageDirection.sqrMagnitude)
                        {
                            float num = Mathf.Acos(Vector3.Dot(Vector3.forward, AvatarLocomotion.BodyState.DamageDirection)) * 57.29578f;
                            if (AvatarLocomotion.BodyState.DamageDirection.x < 0f)
                            {
                                num = 360f - num;
                            }

                            num = (num + 180f) % 360f;
                            AvatarLocomotion.SetTargetLocalRotation(num, false);
                        }
                        else
                        {
                            AvatarLocomotion.SetTargetLocalRotation(0f - AvatarLocomotion.TargetLocalRotationY, false);
                        }
                    }

                    AvatarRenderer.SetDisableRenderSelfShadow(true);
                    AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
                }
            }

            if (Avatar != null)
            {
                // Ice and freeze visuals are cleared so a frozen avatar does not stay frozen after
                // death.
                AvatarRenderer.SetAnimationFreeze(bFreeze: false);
                AvatarRenderer.SetIceRate(0f);
                AvatarRenderer.SetRenderVelocity(false);
            }

            // A child avatar removes itself from its parent's child list when that parent is in
            // the current field.
            if (Avatar.m_ParentID != 0)
            {
                JAvatarActionScriptController jAvatarActionScriptController = CurrentField.FindAvatarActionScriptController(Avatar.m_ParentID);
                if (null != jAvatarActionScriptController)
                {
                    jAvatarActionScriptController.Avatar.DeleteChildID(AvatarGuid);
                }
            }
        }

        public long UseItemUID
        {
            get
            {
                // The used-item ID and item data are stored on the avatar's network data, not in
                // this controller.
                return NetData.UsedItemID;
            }
            set
            {
                NetData.UsedItemID = value;
            }
        }

        public JDataInfo_Item UseItemData
        {
            get
            {
                return NetData.UsedItemData;
            }
            set
            {
                NetData.UsedItemData = value;
            }
        }

        public JNetData_Avatar NetData
        {
            get
            {
                return Avatar.NetData;
            }
        }

        public JDataInfo_Avatar DataInfo
        {
            get
            {
                return Avatar.DataInfo;
            }
        }

        public JNetData_SkillInventory NetSkillInventory
        {
            get
            {
                return Avatar.NetSkillInventory;
            }
        }

        public JNetData_ItemInventory NetItemInventory
        {
            get
            {
                return Avatar.NetItemInventory;
            }
        }

        private eWeaponMaterialType GetAttackWeapon(JActionFrameEventAttackNormal pAttackNormal)
        {
            eWeaponMaterialType result;
            // The authority owner reads the weapon in the attack's hand from the field's main PC
            // controller inventory. Hand types other than Right and Left, and empty hands, fall
            // back to the avatar's default weapon material.
            if (HasControlAuthority)
            {
                JAvatarActionScriptPCController main = CurrentField.MainAvatarActionScriptPCController;
                JNetData_Item jNetData_Item = null;
                switch (pAttackNormal.UseAttackItemType)
                {
                    case eHandType.Right:
                        jNetData_Item = main.NetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
                        break;
                    case eHandType.Left:
                        jNetData_Item = main.NetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand);
                        break;
                }

                result = ((jNetData_Item == null) ? NetData.DataInfo.eWeaponMaterialType : jNetData_Item.DataInfo.Weapon_MaterialType);
            }
            else
            {
                result = NetData.DataInfo.eWeaponMaterialType;
            }

            return result;
        }

        private static eArmorMaterialType GetArmorMaterialType(JAvatarActionScriptController pTargetControl, int dwPhysicsObjectArmorType = 0)
        {
            eArmorMaterialType result;
            // A null controller means the target is a physics object, and its integer armor type
            // is cast directly. For an avatar, only the authority owner checks the equipped chest
            // item; otherwise, or when the chest slot is empty, the avatar's default armor
            // material is used.
            if (pTargetControl != null)
            {
                if (pTargetControl.HasControlAuthority)
                {
                    JNetData_Item chestItem = (pTargetControl as JAvatarActionScriptPCController).NetItemInventory.GetEquipItem(eEquipItemSlot.Chest);
                    result = ((chestItem == null) ? pTargetControl.NetData.DataInfo.eArmorMaterialType : chestItem.DataInfo.Armor_MaterialType);
                }
                else
                {
                    result = pTargetControl.NetData.DataInfo.eArmorMaterialType;
                }
            }
            else
            {
                result = (eArmorMaterialType)dwPhysicsObjectArmorType;
            }

            return result;
        }

        public void Act_AttackPhysicsEffect(C9PhysicsSceneElement pPhysicsElement, JActionFrameEventAttackNormal pAttackNormal)
        {
            // The physics element's position is passed as the attack position and this controller
            // is passed as the target, so the effect is placed against this avatar's own bounds.
            SpawnAttackEffect(pPhysicsElement.m_pObjectScene.Position, CollisionDetector.AttackPosition, this, pAttackNormal, pPhysicsElement.m_ArmorType);
        }

        private void SpawnAttackEffect(Vector3 attackPosition, Vector3 targetPosition, JAvatarActionScriptController targetController, JActionFrameEventAttackNormal attackNormal, int dwPhysicsObjectArmorType = 0)
        {
            bool flag = false;

            string text;
            text = attackNormal.AttackEffect.AttackEffectName;
            // Without an effect name there is nothing to spawn.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (flag)
            {
                if (attackNormal.AttackEffect.AttackEffect >= 0)
                {
                    string baseEffect = JGameDataInfoManager.GetBaseEffect(attackNormal.AttackEffect.AttackEffect);
                    if (baseEffect != null)
                    {
                        text = baseEffect;
                    }
                }

                eWeaponMaterialType attackWeapon = GetAttackWeapon(attackNormal);
                C9EquipmentMaterial c9EquipmentMaterial = JGameDataInfoManager.FindEquipmentMaterial(GetArmorMaterialType(targetController, dwPhysicsObjectArmorType), attackWeapon);
                if (string.IsNullOrEmpty(text))
                {
                    text = c9EquipmentMaterial.EffectFile;
                }

                if (string.IsNullOrEmpty(text))
                {
                    string baseEffect2 = JGameDataInfoManager.GetBaseEffect(0);
                    if (baseEffect2 != null)
                    {
                        text = baseEffect2;
                    }
                }
            }
            // The position is built from three things: the unit vector from target to attacker, a
            // side axis at right angles to it and to up, and the target's half-extents (bounds max
            // minus center). The height is jittered randomly within 0.15 either side of the
            // configured local y.
            Vector3 normalized = (attackPosition - targetPosition).normalized;
            Vector3 upDirection = targetController.UpDirection;
            Vector3 normalized2 = Vector3.Cross(upDirection, normalized).normalized;
            Vector3 vector = targetController.Avatar.WorldBound.max - targetController.Avatar.WorldBound.center;
            Vector3 position = targetPosition + upDirection * JUtil.RandomRange(attackNormal.AttackEffect.AttackEffectLocalPosition.y - 0.15f, attackNormal.AttackEffect.AttackEffectLocalPosition.y + 0.15f);
            Quaternion rotation = AvatarLocomotion.TargetLocalRotation;
            // Example with half-extents x 0.4 and y 1.0. NormalDown moves the effect 0.7 up and
            // 0.2 toward the attacker. NormalUp moves it 0.6 down and 0.2 toward the attacker.
            // NormalRight moves it 0.4 along the negative side axis and 0.2 away from the
            // attacker. NormalLeft moves it 0.4 along the positive side axis and 0.2 toward the
            // attacker. None moves it only 0.2 toward the attacker.
            switch (attackNormal.DamageDirection)
            {
                case eAvatarDamageDirection.NormalDown:
                    position += upDirection * (vector.y * 0.7f) + vector.x * 0.5f * normalized;
                    break;
                case eAvatarDamageDirection.NormalUp:
                    position -= upDirection * (vector.y * 0.6f) - vector.x * 0.5f * normalized;
                    break;
                case eAvatarDamageDirection.NormalRight:
                    position -= normalized2 * vector.x + vector.x * 0.5f * normalized;
                    break;
                case eAvatarDamageDirection.NormalLeft:
                    position += normalized2 * vector.x + vector.x * 0.5f * normalized;
                    break;
                case eAvatarDamageDirection.None:
                    position += vector.x * 0.5f * normalized;
                    break;
            }

            JEffectCreateOption jEffectCreateOption = new JEffectCreateOption();
            jEffectCreateOption.EffectName = text;
            jEffectCreateOption.Scale = attackNormal.AttackEffect.AttackEffectScale;
            jEffectCreateOption.PoolLevel = attackNormal.AttackEffect.AttackEffectPoolLevel;
            jEffectCreateOption.OwnerPawn = targetController?.Avatar;
            // With an attach bone set, the effect follows that bone, and the computed position and
            // rotation are not used.
            if (!string.IsNullOrEmpty(attackNormal.AttackEffect.DamageEffectAttachBone))
            {
                jEffectCreateOption.bAttachCharacter = true;
                jEffectCreateOption.BoneName = attackNormal.AttackEffect.DamageEffectAttachBone;
            }
            else
            {
                jEffectCreateOption.Position = position;
                jEffectCreateOption.Rotation = rotation;
            }

            jEffectCreateOption.eAddType = EFF_ADD_TYPE.EFF_ADD_ONCE;
            // The spawn runs asynchronously and is added once. WrapErrors handles its failures, so
            // this method returns before the effect exists.
            JFieldEffectManager.Instance.SpawnAsync(jEffectCreateOption).WrapErrors();
            JAvatarRenderer avatarRenderer = targetController.AvatarRenderer;
            if (null != avatarRenderer)
            {
                // The target flashes red as a hit cue whenever it has a renderer.
                avatarRenderer.RequestTwinkleMoment(Color.red, 0.5f, 0.2f);
            }
        }

        public void Act_DefenceEffect(JAvatarActionScriptController pSourceControlManager, eAvatarAttackType TargetActionAttackType, eAvatarDamageDirection ActionDamageDirection, bool bNeedTargetActionUpdate, bool bNeedEventFrameProcessAttack, float fDelayFrame)
        {
        }

        public void ApplyInvincibleOutline()
        {
            // Only invincible avatars get the white outline. Nothing here removes it when
            // invincibility ends.
            if (NetData.InstanceInfo.Invincible)
            {
                Color lineColor = new Color(1f, 1f, 1f);
                Vector3 screenMoveSpeed = new Vector3(0f, 0f, 0f);
                AvatarRenderer.SetOnRenderOutline(lineColor, 0.1f, screenMoveSpeed, true, 2f);
            }
        }

        private static void AttackFire(JAvatarActionScriptController pTargetControlManager)
        {
            // Only a target in NORMAL state is checked; any damage state skips it.
            if (pTargetControlManager.AvatarStatus.DamageState != eAvatarDamageState.NORMAL)
            {
                return;
            }

            pTargetControlManager.IsSuperArmorSituation(false, true);
        }

        public static void UnLoadPreloadEffect()
        {
            // The preload list is static, so clearing it affects every controller instance.
            m_vecPreLoadEffect.Clear();
        }
    }
}
