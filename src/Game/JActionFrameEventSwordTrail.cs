/*
 * A sword-trail frame event read from XML after the base load. Index, EndFrame, StartPos, EndPos
 * and LifeTime are required, and each is checked right after it is read. The first one equal to 0
 * logs an error and returns false, so later fields are left unread. HalfFrame, Scale, Axis,
 * FadeOutTime, FadeOut, GlareEffect and the Attach flag are read without checks.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventSwordTrail : JActionFrameEvent
	{
		public int Index;

		public string BoneName = "Bip01 Weapon1";

		public int EndFrame;

		public float StartPos;

		public float EndPos;

		public Vector3 Scale = new Vector3(1f, 1f, 1f);

		public int Color;

		public int LifeTime;

		public float HalfFrame = -1f;

		public Vector3 Axis = new Vector3(0f, 1f, 0f);

		public int FadeOutTime;

		public bool FadeOut;

		public bool GlareEffect;

		public bool UseLocalTrail;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.SwordTrail;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventSwordTrail")))
			{
				return false;
			}
			Index = pXmlNode.GetAttrInt("Index", 0);
			// The SwordTrailColor, SwordTrailScale and SwordTrailTexture events carry an Index
			// with the same nonzero rule.
			if (Index == 0)
			{
				JLogger.WriteError("Index값이 없습니다.(SwordTrail)\n");
				return false;
			}
			BoneName = pXmlNode.GetAttr("BoneName");
			EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
			if (EndFrame == 0)
			{
				JLogger.WriteError("EndFrame값이 없습니다.(SwordTrail)\n");
				return false;
			}
			StartPos = pXmlNode.GetAttrFloat("StartPos", 0f);
			// StartPos and EndPos are floats compared with exactly 0, so a small value such as
			// 0.001 passes.
			if (StartPos == 0f)
			{
				JLogger.WriteError("StartPos값이 없습니다.(SwordTrail)\n");
				return false;
			}
			EndPos = pXmlNode.GetAttrFloat("EndPos", 0f);
			if (EndPos == 0f)
			{
				JLogger.WriteError("EndPos값이 없습니다.(SwordTrail)\n");
				return false;
			}
			LifeTime = pXmlNode.GetAttrInt("LifeTime", 0);
			if (LifeTime == 0)
			{
				JLogger.WriteError("LifeTime값이 없습니다.(SwordTrail)\n");
				return false;
			}
			HalfFrame = pXmlNode.GetAttrFloat("HalfFrame", 0f);
			Scale = pXmlNode.GetAttrVector3("Scale", Vector3.one);
			Axis = pXmlNode.GetAttrVector3("Axis");
			FadeOutTime = pXmlNode.GetAttrInt("FadeOutTime", 0);
			FadeOut = pXmlNode.GetAttrBool("FadeOut", false);
			GlareEffect = pXmlNode.GetAttrBool("GlareEffect", false);
			// The XML attribute for this field is named Attach.
			UseLocalTrail = pXmlNode.GetAttrBool("Attach", false);
			return true;
		}
	}
}
