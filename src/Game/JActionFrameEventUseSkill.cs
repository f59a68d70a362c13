/*
 * Use-skill frame event that converts the UseSkillType attribute into a skill usability value
 * after the base fields load.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventUseSkill : JActionFrameEvent
	{
		public eActionChartSkillUsable UseSkillType;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.UseSkill;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventUseSkill"))
			{
				return false;
			}
			// The converter is called even when the attribute is missing.
			UseSkillType = JGameUtil.StringToActionUseSkillType(pXmlNode.GetAttr("UseSkillType"));
			return true;
		}
	}
}
