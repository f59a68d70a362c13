/*
 * A frame event with a Time and two colors read from XML after the base load. Color and Color2 are
 * each passed as their own fallback, so a missing attribute leaves that field as it was,
 * Vector3.zero on a new instance.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventOutline : JActionFrameEvent
	{
		public float Time = 0.5f;

		public Vector3 Color;

		public Vector3 Color2;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Outline;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventOutline")))
			{
				return false;
			}
			Time = pXmlNode.GetAttrFloat("Time", 0f);
			Color = pXmlNode.GetAttrVector3("Color", Color);
			Color2 = pXmlNode.GetAttrVector3("Color2", Color2);
			return true;
		}
	}
}
