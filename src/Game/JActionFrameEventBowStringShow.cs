/*
 * Frame event that carries a single bow-line show type read from XML. The base loader handles the
 * shared fields first, and then ShowType is set from the ShowType attribute.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventBowStringShow : JActionFrameEvent
	{
		public eActionScriptBowLineShowType ShowType;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.BowStringShow;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventBowStringShow"))
			{
				return false;
			}
			string attr = pXmlNode.GetAttr("ShowType");
			// A missing or empty attribute leaves ShowType at its default enum value and skips the
			// converter.
			if (!string.IsNullOrEmpty(attr))
			{
				ShowType = JGameUtil.StringToBowLineShowType(attr);
			}
			return true;
		}
	}
}
