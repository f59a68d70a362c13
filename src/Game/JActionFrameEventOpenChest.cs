/*
 * Open-chest frame event with no fields of its own. It only tags the event type and runs the
 * shared base loading.
 */
using System.Collections.Generic;
using System.Xml;
namespace Zensator.Game
{
	public class JActionFrameEventOpenChest : JActionFrameEvent
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.OpenChest;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			// Passes the caller's class name to the base loader when one is given, and its own
			// name otherwise.
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventOpenChest"))
			{
				return false;
			}
			return true;
		}
	}
}
