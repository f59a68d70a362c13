/*
 * Skill frame event. It requires a nonzero SkillTypeKey, then reads target flags, a target type
 * mapped from text to an int, and a range.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSkill : JActionFrameEvent
	{
		public int SkillTypeKey;

		public bool TargetSelf;

		public bool TargetParent;

		public int TargetType;

		public float Range;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Skill;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventSkill"))
			{
				return false;
			}
			SkillTypeKey = pXmlNode.GetAttrInt("SkillTypeKey", 0);
			// A missing key reads as 0, so the load logs an error and fails, leaving the later
			// fields unread.
			if (SkillTypeKey == 0)
			{
				JLogger.WriteError("SkillTypeKey 값이 없습니다.(JActionFrameEventSummon)\n");
				return false;
			}
			TargetSelf = pXmlNode.GetAttrBool("TargetSelf", false);
			TargetParent = pXmlNode.GetAttrBool("TargetParent", false);
			// The mapping is Parent 1, Other 2, Our 3 and Self 4. Anything else, including a
			// missing attribute, gives 0.
			switch (pXmlNode.GetAttr("TargetType"))
			{
			case "Parent":
				TargetType = 1;
				break;
			case "Our":
				TargetType = 3;
				break;
			case "Other":
				TargetType = 2;
				break;
			case "Self":
				TargetType = 4;
				break;
			default:
				TargetType = 0;
				break;
			}
			Range = pXmlNode.GetAttrFloat("Range", 0f);
			return true;
		}
	}
}
