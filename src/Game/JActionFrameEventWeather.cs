/*
 * A frame event holding four integer timings: WeatherTime, ChangeTime, RemainTime and
 * RecoveryTime. All must be nonzero. They are read and checked in that order after the base load,
 * and the first zero logs an error naming that attribute and returns false, so the later fields
 * keep 0.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventWeather : JActionFrameEvent
	{
		public int WeatherTime = 0;

		public int ChangeTime = 0;

		public int RemainTime = 0;

		public int RecoveryTime = 0;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Weather;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventWeather")))
			{
				return false;
			}
			WeatherTime = pXmlNode.GetAttrInt("WeatherTime", 0);
			// Only 0 is rejected, so negative timings pass every check.
			if (WeatherTime == 0)
			{
				JLogger.WriteError("WeatherTime값이 없습니다.(Weather)\n");
				return false;
			}
			ChangeTime = pXmlNode.GetAttrInt("ChangeTime", 0);
			if (ChangeTime == 0)
			{
				JLogger.WriteError("ChangeTime값이 없습니다.(Weather)\n");
				return false;
			}
			RemainTime = pXmlNode.GetAttrInt("RemainTime", 0);
			if (RemainTime == 0)
			{
				JLogger.WriteError("RemainTime값이 없습니다.(Weather)\n");
				return false;
			}
			RecoveryTime = pXmlNode.GetAttrInt("RecoveryTime", 0);
			if (RecoveryTime == 0)
			{
				JLogger.WriteError("RecoveryTime값이 없습니다.(Weather)\n");
				return false;
			}
			return true;
		}
	}
}
