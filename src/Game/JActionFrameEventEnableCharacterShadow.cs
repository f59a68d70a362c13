/*
 * A frame event with a single Enable flag read from the Enable attribute, with false as the
 * fallback. It loads whenever the base JActionFrameEvent load succeeds.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventEnableCharacterShadow : JActionFrameEvent
	{
		public bool Enable;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.EnableCharacterShadow;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventEnableCharacterShadow")))
			{
				return false;
			}
			Enable = pXmlNode.GetAttrBool("Enable", false);
			return true;
		}
	}
}
