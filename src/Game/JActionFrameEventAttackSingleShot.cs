/*
 * Loads a projectile attack frame event. After the normal attack loader and an embedded camera
 * shake, it reads the fire, flight, end, hit and lock-on modes, then pierce, speed, acceleration,
 * height, radius, range, trail, effect files and scales, ray and angle settings, a fire bone with
 * its axis, and three add-value lists, all from one XML node. Effect files that are present join
 * the caller's preload list, and missing numeric attributes fall back to fixed values in the code.
 * LoadXMLCopyActionValue stores per-level increments that CopyActionValue later adds, scaled by
 * level, when CopyCount exceeds 1.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zensator.Network;
using PlayNCSDK;
using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackSingleShot : JActionFrameEventAttackNormal
    {
        [@T8(Name = "화살 발사 형태")]
        public eActionScriptArrowFireType FireType;

        [@T8(Name = "화살 비행 형태")]
        public eActionScriptArrowFlyType FlyType;

        [@T8(Name = "화살 종료 형태")]
        public eActionScriptArrowEndType EndType;

        [@T8(Name = "화살 종료 액션 형태")]
        public eActionScriptArrowEndType EndActionType;

        [@T8(Name = "화살 충돌 형태")]
        public eActionScriptArrowHitType HitType;

        [@T8(Name = "화살 락온  형태")]
        public eActionScriptArrowLockOnType LockOnType;

        [@T8(Name = "타겟을 관통하는지?")]
        public bool Pierce = false;

        [@T8(Name = "관통했을때 텀, Pierce가 true 일때만 유효")]
        public float PierceTerm = 1f;

        [@T8(Name = "공격 속도")]
        public float AttackSpeed;

        [@T8(Name = "화살 충돌 반경")]
        public float AttackRadius;

        [@T8(Name = "가속도")]
        public float AttackAccelerate;

        [@T8(Name = "높이")]
        public float AttackHeight;

        [@T8(Name = "화살공격 사정거리")]
        public float ShootRange;

        [@T8(Name = "잔상 poing 갯수")]
        public float TrailSize = 2f;

        [@T8(Name = "잔상 step")]
        public int TrailStep;

        [@T8(Name = "잔상 색상")]
        public Color TrailColor = new Color(127f, 255, 0f, 0f);

        [@T8(Name = "잔상 Renew Interval")]
        public float TrailRenewInterval = 0.05f;

        [@T8(Name = "잔상 빛나게할지?")]
        public bool TrailGlare = false;

        [@T8(Name = "Bow 이펙트명")]
        public string BowEffectFile;

        [@T8(Name = "종료 이펙트명")]
        public string EndEffectFile;

        [@T8(Name = "백그라운드 공격시 이펙트")]
        public string BackgroundHitEffect;

        [@T8(Name = "Bow 파괴 이펙트명")]
        public string BowBreakEffectFile;

        [@T8(Name = "효과파일 스케일")]
        public float EffectScale = 1f;

        [@T8(Name = "Bow Effect 스케일")]
        public float BowEffectScale = 1f;

        [@T8(Name = "End Effect 스케일")]
        public float EndEffectScale = 1f;

        [@T8(Name = "Bow Effect 스케일")]
        public float BowFixedEffectScale = 1f;

        [@T8(Name = "Bow 파괴 Effect 스케일")]
        public float BowBreakEffectScale = 1f;

        [@T8(Name = "Bow 리얼POS 생성시 사용")]
        public float BowFixedDeep = 0f;

        [@T8(Name = "붙여서 화살 날아가게하기. 화살 발사뼈 이름")]
        public string BowFireBoneName;

        [@T8(Name = "붙여서 화살 날아가게하기. 화살 발사뼈 idx")]
        public int BowFireBoneIndex = 0;

        [@T8(Name = "붙여서 화살 날아가게하기. 화살이 발사 빙향을 따라 날아갈 기준 거리 LocalPositionZ 비위 존재")]
        public float FireDist;

        [@T8(Name = "붙여서 화살 날아가게하기. 기준 축(Local Axis 기준) forward = (0,0,1), up = (0,1,0), right = (1,0,0) 로 자동설정됨")]
        public Vector3 FireAxis;

        [@T8(Name = "발사각도. 음수는 내려 발사함. (순수각도로 설정)")]
        public int VerticalAngle = 0;

        [@T8(Name = "효과파일 CameraFollow 여부")]
        public JActionFrameEventCameraShake FrameEventCameraShake = new JActionFrameEventCameraShake();

        [@T8(Name = "한발에 몇개의 화살이 나가도록 할것인가?")]
        public int Ray;

        [@T8(Name = "랜덤 각도 최대 30도")]
        public int RandomAngle = 30;

        public int BranchCount0;

        public int BranchCount1;

        public int BranchCount2;

        public int RandomDirectionLimitAngle = 0;

        /// <summary>
        /// This list and the two below start empty and are each passed to LoadDataVarList with the
        /// text of their matching attribute.
        /// </summary>
        public List<C9AddAttackValue> AddAttackSpeed = new List<C9AddAttackValue>();

        public List<C9AddAttackValue> AddAttackRange = new List<C9AddAttackValue>();

        public List<C9AddAttackValue> AddShootRange = new List<C9AddAttackValue>();

        /// <summary>
        /// Per-level increments. RayCount and RandomAngle are floats here but are truncated to int
        /// when they are added to Ray and RandomAngle.
        /// </summary>
        public class C9CopyActionValue
        {
            public float ShotRange;
            public float AttackSpeed;
            public float AttackRadius;
            public float EffectScale;
            public float BowEffectScale;
            public float EndEffectScale;
            public float RayCount;
            public float RandomAngle;
        }

        /// <summary>
        /// Only written when CopyCount is above 1. It is created with the event, so it exists before
        /// LoadXMLCopyActionValue or CopyActionValue runs in that case.
        /// </summary>
        public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.AttackSingleShot;
        #endregion

        /// <summary>
        /// Only the base loader can fail this load; after it succeeds, the method returns true and
        /// missing attributes fall back instead of failing.
        /// </summary>
        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventAttackBow" : pszClassName))
                return false;

            // The camera shake reads from the same node as the projectile settings.
            FrameEventCameraShake.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventAttackBow" : pszClassName);

            // Each mode is parsed from its attribute text, passing Single, Off, Normal, Normal,
            // Normal and All, in turn, as the default enum member.
            FireType = JUtil.ParseEnum<eActionScriptArrowFireType>(pXmlNode.GetAttr("FireType"), eActionScriptArrowFireType.Single);

            LockOnType = JUtil.ParseEnum<eActionScriptArrowLockOnType>(pXmlNode.GetAttr("LockOnType"), eActionScriptArrowLockOnType.Off);

            FlyType = JUtil.ParseEnum<eActionScriptArrowFlyType>(pXmlNode.GetAttr("FlyType"), eActionScriptArrowFlyType.Normal);

            EndType = JUtil.ParseEnum<eActionScriptArrowEndType>(pXmlNode.GetAttr("EndType"), eActionScriptArrowEndType.Normal);

            EndActionType = JUtil.ParseEnum<eActionScriptArrowEndType>(pXmlNode.GetAttr("EndActionType"), eActionScriptArrowEndType.Normal);

            HitType = JUtil.ParseEnum<eActionScriptArrowHitType>(pXmlNode.GetAttr("HitType"), eActionScriptArrowHitType.All);

            Pierce = pXmlNode.GetAttrBool("Pierce", false);

            // When a ref read returns false, the code's own fallback is assigned: PierceTerm 1,
            // AttackSpeed 50, AttackAccelerate -1, AttackRadius 0.1 and ShootRange 50.
            if (!pXmlNode.GetAttrFloat("PierceTerm", ref PierceTerm))
                PierceTerm = 1.0f;

            if (!pXmlNode.GetAttrFloat("AttackSpeed", ref AttackSpeed))
                AttackSpeed = 50.0f;

            if (!pXmlNode.GetAttrFloat("AttackAccelerate", ref AttackAccelerate))
                AttackAccelerate = -1.0f;

            AttackHeight = pXmlNode.GetAttrFloat("AttackHeight", 0f);
            // The height is scaled by 0.001, so an attribute of 1500 yields 1.5.
            AttackHeight *= 0.001f;

            if (!pXmlNode.GetAttrFloat("AttackRadius", ref AttackRadius))
                AttackRadius = 0.1f;

            if (!pXmlNode.GetAttrFloat("ShotRange", ref ShootRange))
                ShootRange = 50.0f;

            // These reads pass 0 as the default rather than the field initializers of 2 for
            // TrailSize and 0.05 for TrailRenewInterval.
            TrailSize = pXmlNode.GetAttrFloat("TrailSize", 0f);
            TrailStep = pXmlNode.GetAttrInt("TrailStep", 0);
            TrailRenewInterval = pXmlNode.GetAttrFloat("TrailRenewInterval", 0f);
            TrailGlare = pXmlNode.GetAttrBool("TrailGlare", false);

            // Each effect file is assigned and queued for preload only when its attribute is
            // non-empty; otherwise the field keeps its current value, null on a fresh instance.
            if (!string.IsNullOrEmpty(pXmlNode.GetAttr("BowEffectFile")))
            {
                BowEffectFile = pXmlNode.GetAttr("BowEffectFile");
                lstPreloadEffect.Add(BowEffectFile);
            }

            if (!string.IsNullOrEmpty(pXmlNode.GetAttr("EndEffectFile")))
            {
                EndEffectFile = pXmlNode.GetAttr("EndEffectFile");
                lstPreloadEffect.Add(EndEffectFile);
            }

            if (!string.IsNullOrEmpty(pXmlNode.GetAttr("BackgroundHitEffect")))
            {
                BackgroundHitEffect = pXmlNode.GetAttr("BackgroundHitEffect");
                lstPreloadEffect.Add(BackgroundHitEffect);
            }

            if (!string.IsNullOrEmpty(pXmlNode.GetAttr("BowBreakEffectFile")))
            {
                BowBreakEffectFile = pXmlNode.GetAttr("BowBreakEffectFile");
                lstPreloadEffect.Add(BowBreakEffectFile);
            }

            // Any scale at or below zero, such as -0.5, becomes 1; the four scales below follow
            // the same rule.
            EffectScale = pXmlNode.GetAttrFloat("EffectScale", 0f);
            if (EffectScale <= 0.0f) EffectScale = 1.0f;

            BowEffectScale = pXmlNode.GetAttrFloat("BowEffectScale", 0f);
            if (BowEffectScale <= 0.0f) BowEffectScale = 1.0f;

            EndEffectScale = pXmlNode.GetAttrFloat("EndEffectScale", 0f);
            if (EndEffectScale <= 0.0f) EndEffectScale = 1.0f;

            BowFixedEffectScale = pXmlNode.GetAttrFloat("BowFixedEffectScale", 0f);
            if (BowFixedEffectScale <= 0.0f) BowFixedEffectScale = 1.0f;

            BowBreakEffectScale = pXmlNode.GetAttrFloat("BowBreakEffectScale", 0f);
            if (BowBreakEffectScale <= 0.0f) BowBreakEffectScale = 1.0f;

            // BowFixedDeep has no fallback check, so zero and negative values pass through as
            // read.
            BowFixedDeep = pXmlNode.GetAttrFloat("BowFixedDeep", 0f);

            // RayCount falls back to one ray, and RandomAngle to 30, when their ref reads return
            // false.
            if (!pXmlNode.GetAttrInt("RayCount", ref Ray)) Ray = 1;

            if (!pXmlNode.GetAttrInt("RandomAngle", ref RandomAngle))
                RandomAngle = 30;

            // The branch counts and the direction limit angle pass 0 as the default.
            BranchCount0 = pXmlNode.GetAttrInt("BranchCount0", 0);
            BranchCount1 = pXmlNode.GetAttrInt("BranchCount1", 0);
            BranchCount2 = pXmlNode.GetAttrInt("BranchCount2", 0);

            RandomDirectionLimitAngle = pXmlNode.GetAttrInt("RandomDirectionLimitAngle", 0);

            // The fire bone name comes from the FireBoneName attribute; BowFireBoneIndex is not
            // set here.
            BowFireBoneName = pXmlNode.GetAttr("FireBoneName");
            VerticalAngle = pXmlNode.GetAttrInt("VerticalAngle", 0);

            // FireDist comes from the StartLeg attribute and is 1 when the read fails; FireAxis
            // falls back to local forward (0, 0, 1).
            if (!pXmlNode.GetAttrFloat("StartLeg", ref FireDist))
                FireDist = 1;

            if (!pXmlNode.GetAttrVector3("FireAxis", ref FireAxis))
                FireAxis = new Vector3(0f, 0f, 1f);

            LoadDataVarList(pXmlNode.GetAttr("AddAttackSpeed"), this.AddAttackSpeed);
            LoadDataVarList(pXmlNode.GetAttr("AddAttackRange"), this.AddAttackRange);
            LoadDataVarList(pXmlNode.GetAttr("AddShootRange"), this.AddShootRange);

            // These three values are fixed for every single-shot event regardless of the XML, and
            // because they are set last they override whatever the base load left there.
            AttackValue.AttackAngle = 30f;
            AttackValue.DownAttack = true;
            DamageDirection = eAvatarDamageDirection.NormalUp;

            return true;
        }

        public override void LoadXMLCopyActionValue(XmlNode pXmlNode)
        {
            // The eight increments are read only for copied events; otherwise Copy_ActionValue
            // keeps its current fields and CopyActionValue skips them anyway.
            if (CopyCount > 1)
            {
                Copy_ActionValue.ShotRange = pXmlNode.GetAttrFloat("CopyAddShotRange", 0f);
                Copy_ActionValue.AttackSpeed = pXmlNode.GetAttrFloat("CopyAddAttackSpeed", 0f);
                Copy_ActionValue.AttackRadius = pXmlNode.GetAttrFloat("CopyAddAttackRadius", 0f);
                Copy_ActionValue.EffectScale = pXmlNode.GetAttrFloat("CopyAddEffectScale", 0f);
                Copy_ActionValue.BowEffectScale = pXmlNode.GetAttrFloat("CopyAddBowEffectScale", 0f);
                Copy_ActionValue.EndEffectScale = pXmlNode.GetAttrFloat("CopyAddEndEffectScale", 0f);
                Copy_ActionValue.RayCount = pXmlNode.GetAttrFloat("CopyAddRayCount", 0f);
                Copy_ActionValue.RandomAngle = pXmlNode.GetAttrFloat("CopyAddRandomAngle", 0f);
            }
        }

        public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
        {
            // The inherited copy runs before the level increments.
            base.CopyActionValue(pFrameEvent, iLevel);

            // pFrameEvent must be a JActionFrameEventAttackSingleShot; otherwise the cast throws
            // InvalidCastException.
            var refFrameEvent = (JActionFrameEventAttackSingleShot)pFrameEvent;

            if (CopyCount > 1)
            {
                // A level of 0 or below adds nothing. Each increment is multiplied by the level
                // and added to the current value, so repeated calls accumulate.
                if (iLevel > 0)
                {
                    ShootRange += Copy_ActionValue.ShotRange * iLevel;
                    AttackSpeed += Copy_ActionValue.AttackSpeed * iLevel;
                    AttackRadius += (int)(Copy_ActionValue.AttackRadius * iLevel);

                    // With EffectScale 1, CopyAddEffectScale 0.25 and level 2, EffectScale becomes
                    // 1.5.
                    EffectScale += Copy_ActionValue.EffectScale * iLevel;
                    BowEffectScale += Copy_ActionValue.BowEffectScale * iLevel;
                    EndEffectScale += Copy_ActionValue.EndEffectScale * iLevel;

                    // Fractional products are truncated: Ray 1 with CopyAddRayCount 0.5 at level 3
                    // adds (int)1.5, giving 2.
                    Ray += (int)(Copy_ActionValue.RayCount * iLevel);
                    RandomAngle += (int)(Copy_ActionValue.RandomAngle * iLevel);
                }
            }
        }
    }
}
