/*
 * A family of color-change frame events that share one loader. JActionFrameEventColorChange reads
 * ProgressFrame and refuses a value of 0. Each subclass only chooses the
 * eActionScriptFrameEventType it reports and adds a fixed class-name string. Skin, Hair and C1
 * through C6 therefore parse the same XML and differ only in the event type a consumer switches
 * on.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventColorChange : JActionFrameEvent
	{
		public Vector3 Color;

		public int ProgressFrame = 0;

		/// <summary>
		/// The base type reports ColorChange_Skin, the same value as
		/// JActionFrameEventColorChange_Skin.
		/// </summary>
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_Skin;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (string.IsNullOrEmpty(pszClassName) ? pszClassName : pszClassName)))
			{
				return false;
			}
			ProgressFrame = pXmlNode.GetAttrInt("ProgressFrame", 0);
			// A ProgressFrame of 0, including the fallback given to GetAttrInt, logs an error and
			// fails the load, so a color change always spans a nonzero frame count.
			if (ProgressFrame == 0)
			{
				JLogger.WriteError("ProgressFrame 값이 없습니다. ( JActionFrameEventColorChange )\n", Array.Empty<object>());
				return false;
			}
			return true;
		}
	}
	public class JActionFrameEventColorChange_Skin : JActionFrameEventColorChange
	{
		/// <summary>
		/// Only FrameEventType is overridden; LoadXML is inherited unchanged.
		/// </summary>
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_Skin;

		/// <summary>
		/// A plain method rather than an override, so a call made through a JActionFrameEvent
		/// reference does not reach it.
		/// </summary>
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_Skin";
		}
	}
	public class JActionFrameEventColorChange_Hair : JActionFrameEventColorChange
	{
		/// <summary>
		/// Same loading as Skin; only the reported type differs.
		/// </summary>
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_Hair;
		private string GetClassName()
		{
			return "JActionFrameEventColorChange_Hair";
		}
	}
	public class JActionFrameEventColorChange_C1 : JActionFrameEventColorChange
	{
		/// <summary>
		/// C1 through C6 repeat the same pattern, each reporting its own ColorChange_Cn value.
		/// </summary>
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_C1;
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_C1";
		}
	}
	public class JActionFrameEventColorChange_C2 : JActionFrameEventColorChange
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_C2;
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_C2";
		}
	}
	public class JActionFrameEventColorChange_C3 : JActionFrameEventColorChange
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_C3;
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_C3";
		}
	}
	public class JActionFrameEventColorChange_C4 : JActionFrameEventColorChange
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_C4;
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_C4";
		}
	}
	public class JActionFrameEventColorChange_C5 : JActionFrameEventColorChange
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_C5;
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_C5";
		}
	}
	public class JActionFrameEventColorChange_C6 : JActionFrameEventColorChange
	{
		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.ColorChange_C6;
		public string GetClassName()
		{
			return "JActionFrameEventColorChange_C6";
		}
	}
}
