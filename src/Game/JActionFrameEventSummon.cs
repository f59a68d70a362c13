/*
 * Summon frame event. It requires a nonzero SkillTypeKey and reads placement, range, count and
 * limit settings. It rejects any node that neither picks terrain nor gives a positive Distance.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSummon : JActionFrameEvent
	{
		public int SkillTypeKey;

		public bool PickTerrain;

		public bool Formation;

		public float Distance;

		public int Direction;

		public float MinRange;

		public float MaxRange;

		public int MinNum;

		public int MaxNum;

		public int SummonLimit;

		public float MainEffectScale;

		public float SubEffectScale;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Summon;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventSummon"))
			{
				return false;
			}
			SkillTypeKey = pXmlNode.GetAttrInt("SkillTypeKey", 0);
			// A missing key reads as 0, so the load fails before any other field is read.
			if (SkillTypeKey == 0)
			{
				JLogger.WriteError("SkillTypeKey 값이 없습니다.(JActionFrameEventSummon)\n");
				return false;
			}
			PickTerrain = pXmlNode.GetAttrBool("PickTerrain", false);
			Formation = pXmlNode.GetAttrBool("Formation", false);
			Direction = pXmlNode.GetAttrInt("Direction", 0);
			Distance = pXmlNode.GetAttrFloat("Distance", 0f);
			MinRange = pXmlNode.GetAttrFloat("MinRange", 0f);
			MaxRange = pXmlNode.GetAttrFloat("MaxRange", 0f);
			MinNum = pXmlNode.GetAttrInt("MinNum", 0);
			MaxNum = pXmlNode.GetAttrInt("MaxNum", 0);
			SummonLimit = pXmlNode.GetAttrInt("SummonLimit", 0);
			// A distance is required when terrain picking is off. For example, PickTerrain false
			// with Distance 0 or -1 fails, while Distance 0.5 passes. PickTerrain true accepts any
			// Distance.
			if (!PickTerrain && Distance <= float.Epsilon)
			{
				JLogger.WriteError("PickTerrain = False입니다. Distance값을 0 보다 크게 설정해주세요");
				return false;
			}
			return true;
		}
	}
}
