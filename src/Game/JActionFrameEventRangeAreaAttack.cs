/*
 * Loads a range area attack frame event. The base loader runs, then an embedded single-shot
 * projectile event loads from the same XML node, then the area fields are read: pick-terrain, fall
 * delay, direction, spacing, duration, missile count, ground and sky effects with their scales,
 * radii and sky position. The embedded projectile's lock-on and hit modes are then forced. Copying
 * runs the embedded event's own copy before this event's time and missile-count increments.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventRangeAreaAttack : JActionFrameEvent
    {
        [@T8(Name = "타겟 타일을 픽해서 정조준할것인가?")]
        public bool PickTerrain = false;

        [@T8(Name = "지상에 타격자 표시하기")]
        public string GroundEffect;

        [@T8(Name = "하늘에 타격자 소환하기")]
        public string SkyEffect;

        [@T8(Name = "공격자 주위 랜덤반경")]
        public float GroundRadius;

        [@T8(Name = "공격 범위")]
        public float SkyRadius;

        [@T8(Name = "하늘에서 소환될 위치. SkyPosition 좌표는 공격자 좌표가 원점이 된다.")]
        public Vector3 SkyPosition;

        [@T8(Name = "낙하물 추락 지연시간 적용여부")]
        public bool FallArrayed;

        [@T8(Name = "바라보는 쪽", Desc = "0 : 공격자 방향 />0 : 타겟방향. 공격자의 좌우 Direction 3/3=앞, 3/1=왼, 3/5=오른쪽.")]
        public int Direction;

        [@T8(Name = "타격자 사이 거리", Desc = "0이면 평행이동. >0이면 공격방향으로 이동")]
        public float Distance;

        [@T8(Name = "소환 지속시간")]
        public float Time;

        [@T8(Name = "낙하물 갯수")]
        public int MissileNum;

        public float GroundEffectScale;

        public float SkyEffectScale;

        public class C9CopyActionValue
        {
            public float Time;
            public float MissileNum;
        }

        public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.RangeAreaAttack;
        #endregion

        /// <summary>
        /// Owned by this event; its LoadXML and CopyActionValue are called from this event's
        /// methods.
        /// </summary>
        public JActionFrameEventAttackSingleShot FrameEventAttackSingleShot = new JActionFrameEventAttackSingleShot() { };

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventRangeAreaAttack" : pszClassName))
                return false;

            // A failed projectile load fails this load too, before any area attribute is read.
            if (!FrameEventAttackSingleShot.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventRangeAreaAttack" : pszClassName))
                return false;

            PickTerrain = pXmlNode.GetAttrBool("PickTerrain", false);
            FallArrayed = pXmlNode.GetAttrBool("FallArrayed", false);

            Direction = pXmlNode.GetAttrInt("Direction", 0);
            Distance = pXmlNode.GetAttrFloat("Distance", 0f);
            // A missing duration or missile count takes the defaults 5 and 10; the radii below
            // take 3.
            Time = pXmlNode.GetAttrFloat("Time", 5.0f);
            MissileNum = pXmlNode.GetAttrInt("MissileNum", 10);

            GroundEffect = pXmlNode.GetAttr("GroundEffect");
            if (!string.IsNullOrEmpty(GroundEffect)) lstPreloadEffect.Add(GroundEffect);

            GroundEffectScale = pXmlNode.GetAttrFloat("GroundEffectScale", 1f);

            // Zero or negative scales become 1, and the sky scale below follows the same rule.
            if( GroundEffectScale <= 0f )
            {
                GroundEffectScale = 1f;
            }

            SkyEffect = pXmlNode.GetAttr("SkyEffect");
            if (!string.IsNullOrEmpty(SkyEffect)) lstPreloadEffect.Add(SkyEffect);

            SkyEffectScale = pXmlNode.GetAttrFloat("SkyEffectScale", 1f);

            if (SkyEffectScale <= 0f)
            {
                SkyEffectScale = 1f;
            }

            GroundRadius = pXmlNode.GetAttrFloat("GroundRadius", 3.0f);
            SkyRadius = pXmlNode.GetAttrFloat("SkyRadius", 3.0f);
            SkyPosition = pXmlNode.GetAttrVector3("SkyPosition");

            // These are set after the projectile's own load, so they override its LockOnType and
            // HitType attributes.
            FrameEventAttackSingleShot.LockOnType = eActionScriptArrowLockOnType.Off;
            FrameEventAttackSingleShot.HitType = eActionScriptArrowHitType.Terrain;
            
            return true;
        }

        public override void LoadXMLCopyActionValue(XmlNode pXmlNode)
        {
            // Only the Time and MissileNum increments are read here, and only for copied events.
            if (CopyCount > 1)
            {
                Copy_ActionValue.Time = pXmlNode.GetAttrFloat("CopyAddTime", 0f);
                Copy_ActionValue.MissileNum = pXmlNode.GetAttrFloat("CopyAddMissileNum", 0f);
            }
        }

        public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
        {
            base.CopyActionValue(pFrameEvent, iLevel);

            // pFrameEvent must be a JActionFrameEventRangeAreaAttack, or the cast throws
            // InvalidCastException; its projectile is the source for this event's projectile copy.
            var refFrameEvent = (JActionFrameEventRangeAreaAttack)pFrameEvent;

            FrameEventAttackSingleShot.CopyActionValue(refFrameEvent.FrameEventAttackSingleShot, iLevel);

            if (CopyCount > 1)
            {
                // At level 2, Time 5 with CopyAddTime 1.5 becomes 8, and MissileNum 10 with
                // CopyAddMissileNum 2.5 adds (int)5.0 to reach 15.
                if (iLevel > 0)
                {
                    Time += Copy_ActionValue.Time * iLevel;
                    MissileNum += (int)(Copy_ActionValue.MissileNum * iLevel);
                }
            }
        }
    }
}
