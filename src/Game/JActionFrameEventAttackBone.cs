/*
 * Loads an attack frame event that strikes from a named bone. It runs the normal attack loader
 * first, then reads a bone name, an end frame, a strike radius and an axis-length vector from the
 * same XML node.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackBone : JActionFrameEventAttackNormal
    {
        [@T8(Name = "EndFrame")]
        public int EndFrame;

        [@T8(Name = "공격뼈 이름")]
        public string AttackBoneName;

        [@T8(Name = "공격뼈 idx")]
        public int BoneIndex;

        [@T8(Name = "FrameAttack", Ignore = true)]
        public bool FrameAttack;

        [@T8(Name = "AxisLen")]
        public Vector3 DirLen;

        [@T8(Name = "공격 반경")]
        public float AttackRadius = 0.0f;

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.AttackBone;
        #endregion

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            // The base loader runs first; if it fails, none of this class's attributes are read.
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventAttackBone" : pszClassName))
                return false;

            AttackBoneName = pXmlNode.GetAttr("AttackBoneName");

            // A missing bone name logs an error and fails the load before the end frame, radius
            // and axis are read.
            if (string.IsNullOrEmpty(AttackBoneName))
            {
                JLogger.WriteError(string.Format("AttackBoneName 값이 없습니다.(AttackBone)\n"));
                return false;
            }

            EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);

            // This line only switches FrameAttack on, for any nonzero end frame; an end frame of
            // zero leaves the field's current value.
            if (EndFrame != 0) FrameAttack = true;

            AttackRadius = pXmlNode.GetAttrFloat("AttackRadius", 0.0f);
            // Zero means unset: with no AttackRadius and an AttackRange of 2.5, the radius becomes
            // 2.5.
            if( AttackRadius == 0.0f ) AttackRadius = base.AttackRange;

            DirLen = pXmlNode.GetAttrVector3("AxisLen");

            return true;
        }
    }
}
