/*
 * Push or pull frame event. LoadXML reads a movement speed, ranges, angles, targeting flags and a
 * jump type, and fails when MoveSpeed is zero or missing. JumpType holds the int value of the
 * nested direction enum, and the FixedDirection flag forces the fixed type.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
namespace Zensator.Game
{
	public class JActionFrameEventPushPull : JActionFrameEvent
	{
		/// <summary>
		/// JumpType stores these values as plain ints: 0 is normal, 1 is fixed and 2 is player.
		/// </summary>
		public enum eActionScript_DIRECTION_TYPE
		{
			NORMAL = 0,
			FIXED = 1,
			PLAYER = 2
		}

		public Vector3 Direction;

		public float MoveSpeed;

		public float FallVelocity;

		public bool Push;

		public float Range;

		public float MinRange;

		public bool AllTarget;

		public bool FriendlyFire;

		public bool FixedDirection;

		public int JumpType;

		public float Height;

		public float MinAngle;

		public float MaxAngle;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.PushPull;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventSkill"))
			{
				return false;
			}
			Push = pXmlNode.GetAttrBool("Push", false);
			MoveSpeed = pXmlNode.GetAttrFloat("MoveSpeed", 0f);
			// A missing MoveSpeed reads as 0, so the load logs an error and fails. Any nonzero
			// value passes, including a negative one.
			if (MoveSpeed == 0f)
			{
				JLogger.WriteError("MoveSpeed 값이 없습니다.(JActionFrameEventPushPull)\n");
				return false;
			}
			FallVelocity = pXmlNode.GetAttrFloat("FallVelocity", 0f);
			Range = pXmlNode.GetAttrFloat("Range", 0f);
			MinRange = pXmlNode.GetAttrFloat("MinRange", 0f);
			AllTarget = pXmlNode.GetAttrBool("AllTarget", false);
			FriendlyFire = pXmlNode.GetAttrBool("FriendlyFire", false);
			MinAngle = pXmlNode.GetAttrFloat("MinAngle", 0f);
			MaxAngle = pXmlNode.GetAttrFloat("MaxAngle", 0f);
			FixedDirection = pXmlNode.GetAttrBool("FixedDirection", false);
			// Filled from the TargetHeight attribute, not from one named Height.
			Height = pXmlNode.GetAttrFloat("TargetHeight", 0f);
			switch (pXmlNode.GetAttr("JumpType"))
			{
			case "Fixed":
				JumpType = 1;
				break;
			case "PlayerDirection":
				JumpType = 2;
				break;
			default:
				JumpType = 0;
				break;
			}
			// Overrides the parsed jump type. For example, JumpType "PlayerDirection" with
			// FixedDirection true ends as 1.
			if (FixedDirection)
			{
				JumpType = 1;
			}
			return true;
		}
	}
}
