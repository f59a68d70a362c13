/*
 * Loads a monster channelling attack event: the base loader supplies all shared attack settings,
 * and this class adds a required end frame and reports itself as AttackChannelingMonster.
 */
using System.Xml;
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JActionFrameEventAttackChannelingMonster : JActionFrameEventAttackNormal
    {
        /// <summary>
        /// Hides the base EndFrame, and only this copy is required: a missing attribute logs an
        /// error and fails the load.
        /// </summary>
        public int EndFrame;

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventAttackRange"))
            {
                return false;
            }

            if (!pXmlNode.GetAttrInt("EndFrame", ref EndFrame))
            {
                JLogger.WriteError("EndFrame값이 없습니다. FrameEvent AttackRange");
                return false;
            }

            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.AttackChannelingMonster;
            }
        }
    }
}
