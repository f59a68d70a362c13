/*
 * Declares the wall climbing end frame event, which carries no fields of its own and loads through
 * the base loader alone.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventClimbingEnd : JActionFrameEvent
    {
        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.WallClimbingEnd;
        #endregion

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            // The load succeeds exactly when the base loader does; no attributes are read here.
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventOpenChest" : pszClassName))
                return false;

            return true;
        }
    }
}
