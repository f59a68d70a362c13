/*
 * Frame event for resetting a check target ID. It carries no fields of its own, and loading only
 * tags the event type and runs the shared base fields.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventResetCheckTargetID : JActionFrameEvent
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ResetCheckTargetID;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			// Passes the caller's class name to the base loader when one is given, and its own
			// name otherwise.
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventResetCheckTargetID"))
			{
				return false;
			}
			return true;
		}
	}
}
