/*
 * Declares the range area damage frame event, with a ground effect, a ground radius that starts at
 * 500 and a duration; loading goes through the base loader.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventRangeAreaDamage : JActionFrameEvent
    {
        [@T8(Name = "지상에 타격자 표시하기")]
        public string GroundEffect;

        [@T8(Name = "지상에 타겟 표시하기 반경")]
        public float GroundRadius = 500;

        [@T8(Name = "지속시간")]
        public float Time;

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.RangeAreaDamage;
        #endregion

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            // The load succeeds exactly when the base loader does.
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventRangeAreaDamage" : pszClassName))
                return false;

            return true;
        }
    }
}
