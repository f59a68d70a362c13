/*
 * Three frame events that configure lights. Each reads its settings from an XML node after the
 * base JActionFrameEvent load succeeds. Each LoadXML returns false at the first failure, so the
 * caller gets a single success flag. The custom bone light needs a nonzero LightID. The
 * effect-light event needs a nonzero Intensity and rejects index attributes. The bone light reads
 * its bone, color, position, range and rate only when LightEnable is true.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	public class JActionFrameEventCustomBoneLight : JActionFrameEvent
	{
		public int LightID;

		public float LightRate;

		public float CurLightRate;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.CustomBoneLight;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			// The caller's class name is used when one is given; otherwise this type's own name
			// goes to the base loader.
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventCustomBoneLight")))
			{
				return false;
			}
			LightID = pXmlNode.GetAttrInt("LightID", 0);
			// A LightID of 0, the fallback passed to GetAttrInt, fails the load, so 0 is never a
			// usable light id.
			if (LightID == 0)
			{
				JLogger.WriteError("LightID값이 없습니다.(BoneLight)\n", Array.Empty<object>());
				return false;
			}
			LightRate = pXmlNode.GetAttrFloat("Rate", 0f);
			CurLightRate = pXmlNode.GetAttrFloat("CurRate", 0f);
			return true;
		}
	}
	public class JActionFrameEventEffectLightIntensity : JActionFrameEvent
	{
		public float EffectLightIntensity;

		public float EffectLightNextIntensity;

		public int EffectLightNextFrame;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.EffectLightIntensity;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventEffectLightIntensity")))
			{
				return false;
			}
			// A non-empty CheckIndex or Index fails the load before Intensity is read.
			if (!string.IsNullOrEmpty(pXmlNode.GetAttr("CheckIndex")) || !string.IsNullOrEmpty(pXmlNode.GetAttr("Index")))
			{
				JLogger.WriteError("Index 를 사용할 수 없는 프레임 이벤트 입니다. ( JActionFrameEventEffectLightIntensity )\n", Array.Empty<object>());
				return false;
			}
			EffectLightIntensity = pXmlNode.GetAttrFloat("Intensity", 0f);
			// Only exactly 0 is rejected, so a negative Intensity is accepted.
			if (EffectLightIntensity == 0f)
			{
				JLogger.WriteError("Intensity 값이 없습니다. ( JActionFrameEventEffectLightIntensity )\n", Array.Empty<object>());
				return false;
			}
			return true;
		}
	}
	public class JActionFrameEventBoneLight : JActionFrameEvent
	{
		public string BoneName;

		public int BoneIndex;

		public int LightID;

		public bool IsEnable;

		public Vector3 Local;

		public Vector3 Color;

		public float LightRange;

		public float LightRate;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.BoneLight;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName) ? pszClassName : "JActionFrameEventBoneLight")))
			{
				return false;
			}
			IsEnable = pXmlNode.GetAttrBool("LightEnable", false);
			LightID = pXmlNode.GetAttrInt("LightID", 0);
			// LightID is checked whether or not the light is enabled, so a disabling event must
			// still name its light.
			if (LightID == 0)
			{
				JLogger.WriteError("LightID값이 없습니다.(BoneLight)\n", Array.Empty<object>());
				return false;
			}
			// With LightEnable false, BoneName, Color, Local, LightRange and LightRate keep the
			// values the instance already holds.
			if (IsEnable)
			{
				BoneName = pXmlNode.GetAttr("BoneName");
				// Color is passed as its own fallback, so a missing LightColor leaves it
				// unchanged, which is Vector3.zero on a new instance.
				Color = pXmlNode.GetAttrVector3("LightColor", Color);
				Local = pXmlNode.GetAttrVector3("LocalPos");
				LightRange = pXmlNode.GetAttrFloat("Range", 0f);
				LightRate = pXmlNode.GetAttrFloat("Rate", 0f);
			}
			return true;
		}
	}
}
