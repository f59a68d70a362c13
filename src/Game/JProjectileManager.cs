/*
 * Owns the live point projectiles and area projectiles of a field scene, creating them from launch
 * data and advancing them every frame. LaunchProjectile turns one JNetData_Projectile into one or
 * more JProjectile instances according to the fire type, starts each one's missile effect and
 * appends them to the list. LaunchAreaProjectile spawns the ground and sky effects before
 * registering a JAreaProjectile. Update advances area projectiles first and then projectiles,
 * dropping each one whose own Update returns true. ParentField must be set before Update runs,
 * since FieldPhysics reads through it.
 */
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;

namespace Zensator.Game
{
    /// <summary>
    /// 화살 Manager
    /// </summary>
    public class JProjectileManager
    {
        /// <summary>
        /// These return the live lists themselves, so outside changes affect what Update processes.
        /// </summary>
        public List<JProjectile> Projectiles => _projectiles;
        public List<JAreaProjectile> AreaProjectiles => _areaProjectiles;

        public JFieldScene ParentField { get; set; }

        public JFieldPhysics FieldPhysics => ParentField.FieldPhysics;

        protected List<JProjectile> _projectiles = new List<JProjectile>();

        protected List<JAreaProjectile> _areaProjectiles = new List<JAreaProjectile>();

        /// <summary>
        /// Area projectiles are advanced before point projectiles each frame, and both use that
        /// frame's Time.deltaTime.
        /// </summary>
        public void Update()
        {
            UpdateAreaProjectiles();
            UpdateProjectiles();
        }

        public void LaunchProjectile(
            JAvatarActionScriptController launcher, JNetData_Projectile netProjectile)
        {
            var currentAction = launcher.ActionScript;
            var avatar = launcher.Avatar;

            var frameEventAttackSingleShot = netProjectile.GetFrameEventAttackSingleShot(currentAction);
            var frameEventRangeAreaAttack = netProjectile.GetFrameEventRangeAreaAttack(currentAction);

            var shootValue = netProjectile.ShootValue;

            var vecStartPosition = netProjectile.StartPosition;
            var vecEndPosition = netProjectile.TargetPosition;
            // Shoot direction and maximum range come from the network start and target points. The
            // magnitude is taken before normalizing, so start (0,0,0) and target (0,0,30) give
            // range 30 and direction (0,0,1).
            var vecShootVector = vecEndPosition - vecStartPosition;
            var fMaxFireDistance = vecShootVector.magnitude;
            vecShootVector.Normalize();

            // Base projectile for every fire type: Single adds it as is, AutoTarget falls back to
            // it when no target is found, and the other branches pass it to new
            // JProjectile(projectile) to make each shot.
            var projectile = new JProjectile(
                    frameEventAttackSingleShot, frameEventRangeAreaAttack,
                    vecStartPosition, vecEndPosition, 
                    launcher.AvatarGuid, netProjectile.TargetID,
                    netProjectile.UseItemID, netProjectile.DataInfo_UseItem,
                    shootValue, launcher.LocalRotationY);
            var projectiles = new List<JProjectile>();
            var fireType = frameEventAttackSingleShot.FireType;
            // IDs are set before the switch so that they are already on the base projectile that
            // every branch starts from.
            projectile.ProjectileID = netProjectile.ProjectileID;
            projectile.ClientTempID = netProjectile.ProjectileClientTempID;

            // Fire types not listed here leave the list empty, so nothing is spawned or added.
            switch (fireType)
            {
                case eActionScriptArrowFireType.Single:
                    {
                        projectiles.Add(projectile);
                        break;
                    }
                case eActionScriptArrowFireType.Shotgun:
                    {
                        // Shotgun uses RandomAngle, converted to radians, as the spread bound; Abs
                        // keeps the Random.Range bounds ordered even if the value is negative.
                        // Each of the Ray pellets gets independent random turns about X, Y and Z.
                        var fAngleOffset = Mathf.Abs(frameEventAttackSingleShot.RandomAngle * Mathf.Deg2Rad);
                        for (var i = 0; i < frameEventAttackSingleShot.Ray; ++i)
                        {
                            var newarrow = new JProjectile(projectile);
                            newarrow.FireType = eActionScriptArrowFireType.Single;

                            var vecMovePos = vecShootVector;

                            vecMovePos = vecMovePos.RotateX(UnityEngine.Random.Range(-fAngleOffset, fAngleOffset));
                            vecMovePos = vecMovePos.RotateY(UnityEngine.Random.Range(-fAngleOffset, fAngleOffset));
                            vecMovePos = vecMovePos.RotateZ(UnityEngine.Random.Range(-fAngleOffset, fAngleOffset));

                            newarrow.MoveDirection = vecMovePos;

                            // Pellet end points are placed 1500 units out along the perturbed
                            // direction, not at the target distance.
                            var vecEnd = vecStartPosition + vecMovePos * 1500.0f;

                            newarrow.EndPosition = vecEnd;

                            projectiles.Add(newarrow);
                        }

                        break;
                    }
                case eActionScriptArrowFireType.MultiShot:
                case eActionScriptArrowFireType.MultiShotV:
                    {
                        // The Ray arrows fan out across RandomAngle degrees centred on the aim.
                        // The direction is first turned by minus half the angle, then
                        // fCurrentOffsetValue grows by fOffsetAngle per arrow. With RandomAngle 30
                        // and Ray 4, the step is 10 degrees, giving 0, 10, 20 and 30 after the -15
                        // start, i.e. -15, -5, 5 and 15 from the aim.
                        var fAngleOffset = frameEventAttackSingleShot.RandomAngle * Mathf.Deg2Rad;

                        var ray = frameEventAttackSingleShot.Ray;

                        // axisUp and side are built from the aim and world up with Pow and then
                        // normalized. MultiShotV fans about axisUp, and MultiShot fans about side.
                        var axisUp = Vector3Extensions.Pow(projectile.MoveDirection, Vector3.up);

                        axisUp.Normalize();

                        var side = Vector3Extensions.Pow(axisUp, projectile.MoveDirection);
                        side.Normalize();

                        var rotOffset = Matrix4x4.identity;

                        rotOffset.Rotation(fireType == eActionScriptArrowFireType.MultiShotV ? axisUp : side, fAngleOffset * -0.5f);

                        var vecNewDirection = (Vector3)(rotOffset * (Vector4)projectile.MoveDirection);

                        vecNewDirection.Normalize();

                        var fOffsetAngle = fAngleOffset / (ray - 1);
                        var fCurrentOffsetValue = 0.0f;

                        for (var i = 0; i < ray; ++i)
                        {
                            var newarrow = new JProjectile(projectile);
                            newarrow.FireType = eActionScriptArrowFireType.Single;

                            rotOffset.Rotation(fireType == eActionScriptArrowFireType.MultiShotV ? axisUp : side, fCurrentOffsetValue);

                            var vecNewDirection2 = (Vector3)(rotOffset * (Vector4)vecNewDirection);
                            vecNewDirection2.Normalize();

                            // Each arrow ends at the original target distance along its own
                            // direction, so the fan's end points lie on an arc of radius
                            // fMaxFireDistance around the start.
                            var vecMovePos = vecStartPosition + vecNewDirection2 * fMaxFireDistance;

                            newarrow.MoveDirection = vecNewDirection2;
                            newarrow.EndPosition = vecMovePos;

                            fCurrentOffsetValue += fOffsetAngle;

                            projectiles.Add(newarrow);
                        }
                        break;
                    }
                case eActionScriptArrowFireType.ArrayShot:
                case eActionScriptArrowFireType.ArrayShotV:
                    {
                        // RandomAngle is reused here as a width in world units, and Ray as the
                        // arrow count. Arrows start side by side across that width and all fly
                        // parallel to the aim. ArrayShotV spreads along side and ArrayShot along
                        // axisUp, the reverse of the MultiShot pairing. Width 4 with count 5 puts
                        // the starts at -2, -1, 0, 1 and 2 units from the launch point.
                        var fArrayWidth = frameEventAttackSingleShot.RandomAngle;
                        var nArrayHorizonCout = frameEventAttackSingleShot.Ray;

                        var axisUp = Vector3Extensions.Pow(projectile.MoveDirection, Vector3.up);

                        axisUp.Normalize();

                        var side = Vector3Extensions.Pow(axisUp, projectile.MoveDirection);
                        side.Normalize();

                        var vecRightBackPos = vecStartPosition + (fireType == eActionScriptArrowFireType.ArrayShotV ? side : axisUp) * (fArrayWidth * -0.5f);

                        var fOffsetAngle = fArrayWidth / (nArrayHorizonCout - 1);
                        var fCurrentOffsetValue = 0.0f;

                        for (var i = 0; i < nArrayHorizonCout; ++i)
                        {
                            var newarrow = new JProjectile(projectile);
                            newarrow.FireType = eActionScriptArrowFireType.Single;

                            var vecClonePos = vecRightBackPos + (fireType == eActionScriptArrowFireType.ArrayShotV ? side : axisUp) * fCurrentOffsetValue;
                            // Each end point is its own start moved by the full range, so every
                            // arrow covers the same length as the original shot.
                            var vecMovePos = vecClonePos + vecShootVector * fMaxFireDistance;

                            newarrow.StartPosition = vecClonePos;
                            newarrow.EndPosition = vecMovePos;
                            newarrow.MoveDirection = vecShootVector;

                            fCurrentOffsetValue += fOffsetAngle;

                            projectiles.Add(newarrow);
                        }
                        break;
                    }
                case eActionScriptArrowFireType.MultiShot_AutoTarget:
                    {
                        var targetableControlManagers = new List<JAvatarActionScriptController>();

                        // Collects attackable avatars within RandomAngle degrees of the aim,
                        // sorted by angle because bSortAngle is true. Ray is passed as the limit
                        // count.
                        if (GetTargetableControls_Sort(launcher, vecShootVector, frameEventAttackSingleShot.RandomAngle,
                            frameEventAttackSingleShot.AttackValue.AttackTargetType, frameEventAttackSingleShot.Ray,
                            true, targetableControlManagers))
                        {
                            var firearrowCounts = frameEventAttackSingleShot.Ray;

                            for (var nFire = 0; nFire < firearrowCounts; ++nFire)
                            {
                                var newarrow = new JProjectile(projectile);

                                // Shots cycle through the sorted targets, so 5 shots against 3
                                // targets go to targets 0, 1, 2, 0 and 1. The targets closest to
                                // the aim receive the extra shots.
                                var targetControlManager = targetableControlManagers[nFire % targetableControlManagers.Count];

                                newarrow.TargetAvatarId = targetControlManager.AvatarGuid;
                                // Aims at 60 percent of the target's AvatarHeight above its
                                // position; a height of 2 gives a point 1.2 units up.
                                newarrow.EndPosition = targetControlManager.Position + Vector3.up * targetControlManager.Avatar.AvatarHeight * 0.6f;
                                newarrow.MoveDirection = newarrow.EndPosition - newarrow.StartPosition;
                                newarrow.MoveDirection.Normalize();
                                newarrow.FireType = eActionScriptArrowFireType.Single;

                                projectiles.Add(newarrow);
                            }
                        }
                        else
                        {
                            // With no target inside the cone, the single base projectile is fired
                            // toward the network target.
                            projectile.FireType = eActionScriptArrowFireType.Single;
                            projectiles.Add(projectile);
                        }
                        break;
                    }
            }

            foreach (var proj in projectiles)
            {
                // Effects are started for every projectile before any of them is added to the
                // managed list.
                proj.SpawnMissileEffect(avatar, frameEventAttackSingleShot.BowEffectFile).WrapErrors();
            }

            _projectiles.AddRange(projectiles);
        }

        public void UpdateProjectiles()
        {
            var fElapsedTime = Time.deltaTime;
            // Removals are gathered during the loop and applied afterwards, because removing from
            // a List inside foreach throws InvalidOperationException.
            var projectilesToRemove = new List<JProjectile>();
            foreach (var projectile in _projectiles)
            {
                var isDeleteArrow = projectile.Update(this, ParentField, FieldPhysics, fElapsedTime);
                if (isDeleteArrow)
                {
                    projectilesToRemove.Add(projectile);
                }
            }
            _projectiles.RemoveAll(projectilesToRemove.Contains);
        }

        public void DeleteAllProjectiles()
        {
            _projectiles.Clear();
        }

        /// <summary>
        /// Returns false when the projectile is not in the list.
        /// </summary>
        public bool DeleteProjectile(JProjectile pos, Vector3 pvecLastPosition)
        {
            return _projectiles.Remove(pos);
        }

        /// <summary>
        /// Returns the first projectile whose ClientTempID matches, or null if none does.
        /// </summary>
        public JProjectile FindByClientID(long clientID)
        {
            return _projectiles.FirstOrDefault(p => p.ClientTempID == clientID);
        }

        /// <summary>
        /// Because this is async void, the call returns to its caller at the first await. The
        /// element joins _areaProjectiles only after both effect spawns finish, so it is not
        /// updated before then. An effect ID is not assigned when that effect's name is null or
        /// empty.
        /// </summary>
        public async void LaunchAreaProjectile(
            JAvatarActionScriptController pAttackControlManager, JActionFrameEventRangeAreaAttack pFrameEventRangeAreaAttack,
            UnityEngine.Vector3 vecGroundPosition, UnityEngine.Vector3 vecSkyPosition,
            long useItemID, JDataInfo_Item pUseItemData)
        {
            var pRangeAreaAttackElement = new JAreaProjectile(
                pAttackControlManager.AvatarGuid,
                pFrameEventRangeAreaAttack,
                vecGroundPosition, vecSkyPosition,
                useItemID, pUseItemData);

            if (!string.IsNullOrEmpty(pFrameEventRangeAreaAttack.GroundEffect))
            {
                var effectCreateOption_Ground = new JEffectCreateOption
                {
                    EffectName = pFrameEventRangeAreaAttack.GroundEffect,
                    Position = vecGroundPosition,
                    Scale = UnityEngine.Vector3.one * pFrameEventRangeAreaAttack.GroundEffectScale,
                    eCommand = EFF_COMMAND.EFF_CMD_START
                };

                pRangeAreaAttackElement.m_dwGroundEffectID =
                    await JFieldEffectManager.Instance.SpawnAsync(effectCreateOption_Ground);
            }

            if (!string.IsNullOrEmpty(pFrameEventRangeAreaAttack.SkyEffect))
            {
                var effectCreateOption_Sky = new JEffectCreateOption
                {
                    EffectName = pFrameEventRangeAreaAttack.SkyEffect,
                    Position = vecSkyPosition,
                    Scale = UnityEngine.Vector3.one * pFrameEventRangeAreaAttack.SkyEffectScale,
                    eCommand = EFF_COMMAND.EFF_CMD_START
                };

                pRangeAreaAttackElement.m_dwSkyEffectID =
                    await JFieldEffectManager.Instance.SpawnAsync(effectCreateOption_Sky);
            }

            _areaProjectiles.Add(pRangeAreaAttackElement);
        }

        public void UpdateAreaProjectiles()
        {
            var fElapsedTime = UnityEngine.Time.deltaTime;
            var projectilesToRemove = new List<JAreaProjectile>();
            foreach (var areaProjectile in _areaProjectiles)
            {
                var isDeleteAreaProjectile = areaProjectile.Update(this, ParentField, FieldPhysics, fElapsedTime);
                if (isDeleteAreaProjectile)
                {
                    projectilesToRemove.Add(areaProjectile);
                }
            }

            // Uses the same deferred removal as UpdateProjectiles, for the same reason.
            _areaProjectiles.RemoveAll(projectilesToRemove.Contains);
        }

        public void DeleteAllRangeAreaAttackElement()
        {
            _areaProjectiles.Clear();
        }

        /// <summary>
        /// Comparer for List.Sort that orders by m_fFocusCharacterDistance in ascending order.
        /// GetTargetableControls_Sort fills that value with either an angle or a distance.
        /// </summary>
        public static int ControlManagerNear(JAvatarActionScriptController pLeft, JAvatarActionScriptController pRight)
        {
            // 가까이 있는 놈 먼저정렬
            if (pLeft.ActionState.m_fFocusCharacterDistance > pRight.ActionState.m_fFocusCharacterDistance)
            {
                return 1;
            }
            if (pLeft.ActionState.m_fFocusCharacterDistance < pRight.ActionState.m_fFocusCharacterDistance)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Scans every avatar controller in the attacker's field, skipping the attacker itself and
        /// any that IsAttackable rejects. It keeps those whose direction lies within nCheckAngleDeg
        /// of vecShootDirection. Kept controllers are appended to the caller's list, which is then
        /// sorted. The result is false when that list ends up empty.
        /// </summary>
        public static bool GetTargetableControls_Sort(JAvatarActionScriptController pAttacker, Vector3 vecShootDirection, int nCheckAngleDeg, eActionTargetType targetType, int uiLimitCount,
                                                     bool bSortAngle, List<JAvatarActionScriptController> lstTargetControl)
        {
            var fLimitDeg = nCheckAngleDeg * Mathf.Deg2Rad;

            // 현재 필드에 존재하는 모든 컨트롤 메니저 검사하여 공격 대상/ 또는 방향 지정
            var allControls = pAttacker.CurrentField.FindAllAvatarActionScriptController();

            foreach (var component in allControls)
            {
                if (pAttacker == component)
                    continue;

                if (!pAttacker.IsAttackable(component, targetType, false, false))
                    continue;

                // The direction runs from the attacker's position to the top of the target, a full
                // AvatarHeight above the target's position.
                var vecTargetDirection = component.Position + Vector3.up * component.Avatar.AvatarHeight - pAttacker.Position;
                var fTargetDistance = vecTargetDirection.GetLens();
                vecTargetDirection.Normalize();
                // Acos of the dot product gives the angle in radians, from 0 to pi; this relies on
                // vecShootDirection being unit length, which LaunchProjectile ensures. With
                // nCheckAngleDeg 30 the limit is about 0.524, so a target 20 degrees off is kept
                // and one 40 degrees off is not.
                var fTargetDegree = Mathf.Acos(Vector3.Dot(vecTargetDirection, vecShootDirection));

                if (fTargetDegree < fLimitDeg)
                {
                    // The key is written onto the target's ActionState, which other code shares.
                    // It is the sort key for ControlManagerNear and remains there after this call.
                    component.ActionState.m_fFocusCharacterDistance = bSortAngle ? Mathf.Abs(fTargetDegree) : fTargetDistance;
                    lstTargetControl.Add(component);
                }
            }

            if (lstTargetControl.Count == 0)
            {
                return false;
            }

            lstTargetControl.Sort(ControlManagerNear);

            return true;
        }
    }
}
