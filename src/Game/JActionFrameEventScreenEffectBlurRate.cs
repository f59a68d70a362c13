/*
 * Screen blur frame event. It reads up, remain and down times plus a target rate, scales the times
 * by 1/1000, and maps BlurType to an int effect type.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventScreenEffectBlurRate : JActionFrameEvent
	{
		public float UpTime;

		public float RemainTime;

		public float DownTime;

		public float TargetRate;

		public int ScreenEffectType;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ScreenEffectBlurRate;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventScreenEffectBlurRate"))
			{
				return false;
			}
			UpTime = pXmlNode.GetAttrFloat("UpTime", 0f);
			// The times are read from attributes named Remain and Down, not from RemainTime and
			// DownTime.
			RemainTime = pXmlNode.GetAttrFloat("Remain", 0f);
			DownTime = pXmlNode.GetAttrFloat("Down", 0f);
			TargetRate = pXmlNode.GetAttrFloat("TargetRate", 0f);
			// Scaling happens after reading, so an UpTime of 250 in the XML is stored as 0.25.
			UpTime /= 1000f;
			RemainTime /= 1000f;
			DownTime /= 1000f;
			switch (pXmlNode.GetAttr("BlurType"))
			{
			case "SmoothBlur":
				ScreenEffectType = 0;
				break;
			case "RadialBlur":
				ScreenEffectType = 1;
				break;
			case "MotionBlur":
				ScreenEffectType = 2;
				break;
			// An unknown or missing BlurType falls back to 0, the same as SmoothBlur.
			default:
				ScreenEffectType = 0;
				break;
			}
			return true;
		}
	}
}
