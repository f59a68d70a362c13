/*
 * Particle effect frame event. LoadXML reads the effect file, timing, placement and pooling
 * options, adds the file to the caller's preload list, and rejects any node without an EffectFile.
 * When an action is copied, LoadXMLCopyActionValue reads a per-level scale increment, and
 * CopyActionValue adds it to Scale once for each level.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
namespace Zensator.Game
{
	public class JActionFrameEventEffect : JActionFrameEvent
	{
		public class C9CopyActionValue
		{
			public Vector3 Scale;
		}

		public string EffectFile;

		public string Bone;

		public float Duration;

		public Vector3 Scale;

		public Vector3 Position;

		public Vector3 Rotation;

		public bool AttachToAvatar;

		public bool UsingWorldDirection;

		public eEffectPoolLevel PoolLevel = eEffectPoolLevel.None;

		/// <summary>
		/// Stays at -1 unless the Index attribute supplies a value.
		/// </summary>
		public int Index = -1;

		public EFF_COMMAND CommandState;

		public bool CharAniSpeed;

		public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Effect;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventEffect"))
			{
				return false;
			}
			// The current PoolLevel value (None) is passed to ParseEnum as the fallback.
			PoolLevel = JUtil.ParseEnum(pXmlNode.GetAttr("EffectPoolLevel"), PoolLevel);
			EffectFile = pXmlNode.GetAttr("EffectFile");
			if (string.IsNullOrEmpty(EffectFile))
			{
				JLogger.WriteError("EffectFile값이 없습니다.(Effect)\n");
				return false;
			}
			// The file is added only after the check above, so a rejected node queues nothing for
			// preloading.
			lstPreloadEffect.Add(EffectFile);
			int value = 0;
			// EndFrame is turned into a duration relative to this event's frame. For example,
			// EndFrame 30 with Frame 10 passes 20 frames to FrameToTime.
			if (pXmlNode.GetAttrInt("EndFrame", ref value))
			{
				Duration = JUtil.FrameToTime(value - base.Frame);
			}
			// This runs after the EndFrame step, so a Duration attribute takes precedence over the
			// derived value.
			pXmlNode.GetAttrFloat("Duration", ref Duration);
			pXmlNode.GetAttr("Bone", ref Bone);
			Scale = pXmlNode.GetAttrVector3("Scale", Vector3.one);
			Rotation = pXmlNode.GetAttrVector3("Rotation");
			UsingWorldDirection = pXmlNode.GetAttrBool("UsingWorldDirection", false);
			AttachToAvatar = pXmlNode.GetAttrBool("Attach", false);
			Position = pXmlNode.GetAttrVector3("Position");
			pXmlNode.GetAttrInt("Index", ref Index);
			// When the attribute is not read, CharAniSpeed defaults to true rather than false.
			if (!pXmlNode.GetAttrBool("CharAniSpeed", ref CharAniSpeed))
			{
				CharAniSpeed = true;
			}
			return true;
		}

		public override void LoadXMLCopyActionValue(XmlNode pXmlNode)
		{
			if (base.CopyCount > 1)
			{
				Copy_ActionValue.Scale = pXmlNode.GetAttrVector3("CopyAddScale", Vector3.zero);
			}
		}

		public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
		{
			base.CopyActionValue(pFrameEvent, iLevel);
			JActionFrameEventEffect effect = (JActionFrameEventEffect)pFrameEvent;
			// Scale grows per component. For example, Scale (1,1,1) with CopyAddScale (0.5,0,0) at
			// iLevel 2 gives (2,1,1).
			if (base.CopyCount > 1 && iLevel > 0)
			{
				Scale.x += Copy_ActionValue.Scale.x * (float)iLevel;
				Scale.y += Copy_ActionValue.Scale.y * (float)iLevel;
				Scale.z += Copy_ActionValue.Scale.z * (float)iLevel;
			}
		}
	}
}
