/*
 * Hook-return frame event. On top of the base fields, LoadXML reads an end frame, attack speed,
 * fall velocity and attack sound name.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventHookReturn : JActionFrameEvent
	{
		public float AttackSpeed;

		public float ShotRange;

		public bool HookComplete;

		public bool MoveSelf;

		public string AttackSoundName;

		/// <summary>
		/// Starts as the unit vector along +Z.
		/// </summary>
		private Vector3 _shotDir = new Vector3(0f, 0f, 1f);

		public float FallVelocity = 1000f;

		public int EndFrame;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.HookReturn;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventHookReturn"))
			{
				return false;
			}
			// EndFrame is stored as a raw frame number and is not converted to time.
			EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
			AttackSpeed = pXmlNode.GetAttrFloat("AttackSpeed", 0f);
			FallVelocity = pXmlNode.GetAttrFloat("FallVelocity", 0f);
			AttackSoundName = pXmlNode.GetAttr("AttackSoundName");
			return true;
		}
	}
}
