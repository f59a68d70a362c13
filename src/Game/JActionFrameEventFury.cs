/*
 * Fury frame event with no data of its own. It only tags the event type and runs the shared base
 * loading.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventFury : JActionFrameEvent
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Fury;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			// Passes the caller's class name to the base loader when one is given, and its own
			// name otherwise.
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventFury"))
			{
				return false;
			}
			return true;
		}
	}
}
