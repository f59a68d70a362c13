/*
 * A frame event carrying one flag, CenterBlur, read from the attribute of the same name with false
 * as the fallback. It fails only if the base JActionFrameEvent load fails.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventCenterBlur : JActionFrameEvent
	{
		public bool CenterBlur;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.CenterBlur;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventCenterBlur")))
			{
				return false;
			}
			CenterBlur = pXmlNode.GetAttrBool("CenterBlur", false);
			return true;
		}
	}
}
