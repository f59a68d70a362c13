/*
 * Production equipment frame event that stores the OnWeaphonName and OffWeaphonName attributes as
 * raw strings after the base fields load. A missing attribute leaves its field with whatever
 * GetAttr returns.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventProductionEquipment : JActionFrameEvent
	{
		public string OnWeaphonName;

		public string OffWeaphonName;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ProductionEquipment;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventProductionEquipment"))
			{
				return false;
			}
			OnWeaphonName = pXmlNode.GetAttr("OnWeaphonName");
			OffWeaphonName = pXmlNode.GetAttr("OffWeaphonName");
			return true;
		}
	}
}
