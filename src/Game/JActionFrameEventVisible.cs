/*
 * Visibility frame event whose single flag comes from the Visible attribute after the base fields
 * load.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventVisible : JActionFrameEvent
	{
		public bool Visible;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Visible;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventVisible"))
			{
				return false;
			}
			// A missing attribute yields false.
			Visible = pXmlNode.GetAttrBool("Visible", false);
			return true;
		}
	}
}
