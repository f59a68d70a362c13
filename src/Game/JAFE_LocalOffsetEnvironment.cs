/*
 * Two frame events that each read an integer Direction and a float Distance from XML after the
 * base load. The fire variant also reads SpreadCount. The ice variant reads Range and Time through
 * ref overloads instead of the assign-with-fallback form. Neither validates what it reads, so a
 * load fails only when the base JActionFrameEvent load fails.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventLocalOffsetEnvironmentFire : JActionFrameEvent
	{
		public int Direction;

		public float Distance;

		public int SpreadCount;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.LocalOffsetEnvironmentFire;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventLocalOffsetEnvironmentFire")))
			{
				return false;
			}
			// Each value is accepted as read, including 0 and negative numbers.
			Direction = pXmlNode.GetAttrInt("Direction", 0);
			Distance = pXmlNode.GetAttrFloat("Distance", 0f);
			SpreadCount = pXmlNode.GetAttrInt("SpreadCount", 0);
			return true;
		}
	}
	public class JActionFrameEventLocalOffsetEnvironmentIce : JActionFrameEvent
	{
		public int Direction;

		public float Distance;

		public float Range = 100f;

		public float Time = 5f;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.LocalOffsetEnvironmentIce;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventLocalOffsetEnvironmentIce")))
			{
				return false;
			}
			// Direction and Distance use the assign-with-fallback form and so are always
			// overwritten, unlike Range and Time below.
			Direction = pXmlNode.GetAttrInt("Direction", 0);
			Distance = pXmlNode.GetAttrFloat("Distance", 0f);
			// Range and Time keep the 100 and 5 initializers when absent.
			pXmlNode.GetAttrFloat("Range", ref Range);
			pXmlNode.GetAttrFloat("Time", ref Time);
			return true;
		}
	}
}
