/*
 * A frame event holding one MotionBlurRate, read from the Rate attribute with fallback 0 and no
 * range check. The load fails only if the base JActionFrameEvent load fails.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventMotionBlurRate : JActionFrameEvent
	{
		public float MotionBlurRate;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.MotionBlurRate;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventMotionBlurRate")))
			{
				return false;
			}
			MotionBlurRate = pXmlNode.GetAttrFloat("Rate", 0f);
			return true;
		}
	}
}
