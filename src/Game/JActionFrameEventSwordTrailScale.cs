/*
 * A frame event pairing a nonzero trail Index with a nonzero float Scale, both read after the base
 * JActionFrameEvent load succeeds. The first zero logs an error naming that attribute and returns
 * false.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSwordTrailScale : JActionFrameEvent
	{
		public int Index;

		public float Scale;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.SwordTrailScale;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventSwordTrailScale")))
			{
				return false;
			}
			Index = pXmlNode.GetAttrInt("Index", 0);
			if (Index == 0)
			{
				JLogger.WriteError("Index값이 없습니다.(SwordTrailScale)\n");
				return false;
			}
			Scale = pXmlNode.GetAttrFloat("Scale", 0f);
			// Only exactly 0 is rejected, so a negative Scale such as -1 passes.
			if (Scale == 0f)
			{
				JLogger.WriteError("Scale값이 없습니다.(SwordTrailScale)\n");
				return false;
			}
			return true;
		}
	}
}
