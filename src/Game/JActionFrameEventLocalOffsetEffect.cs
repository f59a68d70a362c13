/*
 * A frame event naming an effect file plus an integer Direction and float Distance. The effect
 * name is required and is added to the caller's preload list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventLocalOffsetEffect : JActionFrameEvent
	{
		public string EffectFile;

		public int Direction;

		public float Distance;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.LocalOffsetEffect;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventLocalOffsetEffect")))
			{
				return false;
			}
			EffectFile = pXmlNode.GetAttr("Effect");
			// A missing or empty Effect fails the load before lstPreloadEffect is touched.
			if (string.IsNullOrEmpty(EffectFile))
			{
				JLogger.WriteError("Effect 값이 없습니다.(JActionFrameEventLocalOffsetEffect)\n", Array.Empty<object>());
				return false;
			}
			// The name is appended without a duplicate check, so repeated events add the same file
			// again.
			lstPreloadEffect.Add(EffectFile);
			Direction = pXmlNode.GetAttrInt("Direction", 0);
			Distance = pXmlNode.GetAttrFloat("Distance", 0f);
			return true;
		}
	}
}
