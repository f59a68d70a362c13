/*
 * Self-remove frame event with no fields of its own. Loading only tags the event type and runs the
 * shared base fields.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSelfRemove : JActionFrameEvent
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.SelfRemove;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			// Passes the caller's class name to the base loader when one is given, and its own
			// name otherwise.
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventSelfRemove"))
			{
				return false;
			}
			return true;
		}
	}
}
