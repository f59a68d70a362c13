/*
 * A frame event giving scale, local position and rotation vectors read from XML after the base
 * load. Scale falls back to Vector3.one; LocalPosition and Rotation use the single-argument
 * GetAttrVector3.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventGroundHitEffect : JActionFrameEvent
	{
		public Vector3 Scale;

		public Vector3 LocalPos;

		public Vector3 Rotation;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.GroundHitEffect;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventGroundHitEffect")))
			{
				return false;
			}
			Scale = pXmlNode.GetAttrVector3("Scale", Vector3.one);
			LocalPos = pXmlNode.GetAttrVector3("LocalPosition");
			Rotation = pXmlNode.GetAttrVector3("Rotation");
			return true;
		}
	}
}
