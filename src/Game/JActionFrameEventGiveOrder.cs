/*
 * Give-order frame event that declares an order parameter, target type, range, blend time and wait
 * flag. Its LoadXML runs only the base loader and reads none of these fields.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventGiveOrder : JActionFrameEvent
	{
		public string OrderParam;

		public eActionTargetType AIOrderTargetType;

		public float Range;

		public int BlendTime;

		public bool WaitEndAction;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.GiveOrder;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventAttackHook"))
			{
				return false;
			}
			return true;
		}
	}
}
