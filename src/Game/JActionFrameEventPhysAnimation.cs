/*
 * A frame event carrying one PhysAnimation flag, read from the shorter PhysAni attribute with
 * false as the fallback. It fails only when the base JActionFrameEvent load fails.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventPhysAnimation : JActionFrameEvent
	{
		public bool PhysAnimation = false;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.PhysAnimation;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventPhysAnimation")))
			{
				return false;
			}
			PhysAnimation = pXmlNode.GetAttrBool("PhysAni", false);
			return true;
		}
	}
}
