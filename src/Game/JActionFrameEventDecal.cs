/*
 * Decal frame event that loads a time, radius, texture index and position offset from XML. For
 * copied actions, Radius grows with the copy level, using the CopyAddRadius increment that
 * LoadXMLCopyActionValue reads.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventDecal : JActionFrameEvent
	{
		/// <summary>
		/// Holds the per-level increment for copied actions. It stays at zero unless CopyCount
		/// exceeds 1.
		/// </summary>
		public class C9CopyActionValue
		{
			public float Radius;
		}

		public float Time;

		public float Radius;

		public int DecalTextureIndex;

		public Vector3 PositionOffset;

		public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Decal;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventDecal"))
			{
				return false;
			}
			Time = pXmlNode.GetAttrFloat("Time", 0f);
			Radius = pXmlNode.GetAttrFloat("Radius", 0f);
			DecalTextureIndex = pXmlNode.GetAttrInt("DecalTextureIndex", 0);
			PositionOffset = pXmlNode.GetAttrVector3("PosOffset");
			return true;
		}

		public override void LoadXMLCopyActionValue(XmlNode pXmlNode)
		{
			if (base.CopyCount > 1)
			{
				Copy_ActionValue.Radius = pXmlNode.GetAttrFloat("CopyAddRadius", 0f);
			}
		}

		public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
		{
			base.CopyActionValue(pFrameEvent, iLevel);
			// The cast throws InvalidCastException if pFrameEvent is not a decal event.
			JActionFrameEventDecal decal = (JActionFrameEventDecal)pFrameEvent;
			// Adds the increment once per level to the current Radius. For example, Radius 2 with
			// CopyAddRadius 0.5 at iLevel 3 gives 3.5. Level 0 or a single copy leaves Radius
			// unchanged.
			if (base.CopyCount > 1 && iLevel > 0)
			{
				Radius += Copy_ActionValue.Radius * (float)iLevel;
			}
		}
	}
}
