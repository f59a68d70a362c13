/*
 * Throw frame event. It reads a knock-down type, spin flag, throw angle, catch index and four
 * attack flight values. It also converts the angle to radians and enforces a minimum float time.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventThrow : JActionFrameEvent
	{
		public class C9CopyActionValue
		{
			public float AttackDamageVelocity;

			public float AttackDamageAcceleration;

			public float AttackFlyFinalHeight;

			public float AttackFloatTime;
		}

		public eAvatarKnockDownTargetType KnockDownOtherType;

		public bool SpinAttack;

		public float ThrowAngle;

		public int CatchIndex;

		public float AttackDamageVelocity;

		public float AttackDamageAcceleration;

		public float AttackFlyFinalHeight;

		public float AttackFloatTime;

		public C9CopyActionValue Copy_ActionValue;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.Throw;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventThrow"))
			{
				return false;
			}
			// The converter is still called when the KnockDownOther attribute is missing.
			KnockDownOtherType = JGameUtil.StringToKnockDownOtherType(pXmlNode.GetAttr("KnockDownOther"));
			SpinAttack = pXmlNode.GetAttrBool("SpinAttack", false);
			ThrowAngle = pXmlNode.GetAttrFloat("ThrowAngle", 0f);
			// 0.017453292 is pi/180, so a ThrowAngle of 90 degrees becomes about 1.5708 radians.
			ThrowAngle *= 0.017453292f;
			CatchIndex = pXmlNode.GetAttrInt("CatchIndex", 0);
			AttackDamageVelocity = pXmlNode.GetAttrFloat("AttackDamageVelocity", 0f);
			AttackDamageAcceleration = pXmlNode.GetAttrFloat("AttackDamageAcceleration", 0f);
			AttackFlyFinalHeight = pXmlNode.GetAttrFloat("AttackFlyFinalHeight", 0f);
			AttackFloatTime = pXmlNode.GetAttrFloat("AttackFloatTime", 0f);
			// Floors the float time at 0.1. For example, 0.05 or a missing value becomes 0.1,
			// while 0.3 is kept.
			if (AttackFloatTime <= 0.1f)
			{
				AttackFloatTime = 0.1f;
			}
			return true;
		}
	}
}
