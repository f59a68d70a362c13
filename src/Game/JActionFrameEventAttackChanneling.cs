/*
 * Loads a channelled attack frame event from XML. The shared attack settings come from the base
 * class loader, and this class adds a trace sphere (radius, axis and bone name), a maximum skill
 * index and a flag for checking from the bone. The event reports itself as AttackChanneling.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackChanneling : JActionFrameEventAttackNormal
    {
        /// <summary>
        /// This EndFrame hides the base class field of the same name. The base loader fills its own
        /// copy and defaults it to Frame, while this copy is required: if the attribute is absent,
        /// LoadXML fails.
        /// </summary>
        public int EndFrame;
        public string TraceBoneName = "Bip01 Weapon1";
        public int TraceBoneIndex;
        public float TraceRadius;
        public Vector3 TraceAxis;
        public int MaxSkillIndex;
        public bool FromBonePos;

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventAttackRound"))
            {
                return false;
            }

            if (!pXmlNode.GetAttrInt("EndFrame", ref EndFrame))
            {
                JLogger.WriteError("EndFrame값이 없습니다.(AttackRound)\n");
                return false;
            }

            TraceRadius = pXmlNode.GetAttrFloat("AttackRadius", (float)0f);
            TraceAxis = pXmlNode.GetAttrVector3("AttackAxis");
            TraceBoneName = pXmlNode.GetAttr("AttackBoneName");

            MaxSkillIndex = SkillIndex;
            MaxSkillIndex = pXmlNode.GetAttrInt("MaxSkillIndex", 0);
            FromBonePos = pXmlNode.GetAttrBool("CheckFromBone", false);
            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.AttackChanneling;
            }
        }
    }
}
