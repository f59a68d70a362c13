/*
 * A frame event holding an AlphaValue and a FadeTime read from XML after the base load. Neither
 * value is range-checked, so loading fails only when the base JActionFrameEvent load does.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventCharacterAlpha : JActionFrameEvent
	{
		public float AlphaValue = 0.5f;

		public float FadeTime = 5f;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.CharacterAlpha;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventCharacterAlpha")))
			{
				return false;
			}
			AlphaValue = pXmlNode.GetAttrFloat("AlphaValue", 0f);
			FadeTime = pXmlNode.GetAttrFloat("FadeTime", 0f);
			return true;
		}
	}
}
