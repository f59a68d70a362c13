/*
 * Situation frame event that converts the Situation attribute into an avatar body state after the
 * base fields load.
 */
using System.Collections.Generic;
using System.Xml;
namespace Zensator.Game
{
	public class JActionFrameEventSituation : JActionFrameEvent
	{
		public eAvatarBodyState Situation;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Situation;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventSituation"))
			{
				return false;
			}
			string attr = pXmlNode.GetAttr("Situation");
			// Only a null result is skipped. An empty string still goes to the converter.
			if (attr != null)
			{
				Situation = JGameUtil.StringToActionSituation(attr);
			}
			return true;
		}
	}
}
