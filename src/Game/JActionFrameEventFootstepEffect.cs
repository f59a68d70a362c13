/*
 * A frame event recording the physics materials it applies to, plus a decal index, time, radius
 * and position offset, all read from XML after the base load.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventFootstepEffect : JActionFrameEvent
	{
		/// <summary>
		/// One slot per physics material type; the converted material value is used directly as the
		/// index.
		/// </summary>
		public bool[] ArrayAbleMaterial = new bool[9];

		public int DecalIndex;

		public float Time = 5f;

		public float Radius = 50f;

		public Vector3 PositionOffset;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.FootstepEffect;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventFootstepEffect")))
			{
				return false;
			}
			string attr = pXmlNode.GetAttr("AbleMaterial");
			if (!string.IsNullOrEmpty(attr))
			{
				// Only the exact string "All" sets all 9 slots; "all" takes the split path
				// instead.
				if (attr == "All")
				{
					for (int i = 0; i < 9; i++)
					{
						ArrayAbleMaterial[i] = true;
					}
				}
				else
				{
					// Names are split on single spaces, so "A B" sets the two slots they map to.
					// No slot is ever cleared here.
					string[] array = attr.Split(' ');
					for (int j = 0; j < array.Length; j++)
					{
						ArrayAbleMaterial[(int)JGameUtil.StringToPhysicsMaterialType(array[j])] = true;
					}
				}
			}
			DecalIndex = pXmlNode.GetAttrInt("DecalIndex", 0);
			Time = pXmlNode.GetAttrFloat("Time", 0f);
			Radius = pXmlNode.GetAttrFloat("Radius", 0f);
			PositionOffset = pXmlNode.GetAttrVector3("PositionOffset");
			return true;
		}
	}
}
