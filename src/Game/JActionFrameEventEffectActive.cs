/*
 * Effect control frame event that maps ControlState to an effect command. It requires a nonzero
 * ParticleID and otherwise logs an error and fails the load.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventEffectActive : JActionFrameEvent
	{
		public int ParticleID;

		public EFF_COMMAND CommandState;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.EffectActive;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "EffectActive"))
			{
				return false;
			}
			switch (pXmlNode.GetAttr("ControlState"))
			{
			case "STOP":
				CommandState = EFF_COMMAND.EFF_CMD_STOP;
				break;
			case "DIE":
				CommandState = EFF_COMMAND.EFF_CMD_DIE;
				break;
			// Any other value, including a missing attribute, selects START.
			default:
				CommandState = EFF_COMMAND.EFF_CMD_START;
				break;
			}
			ParticleID = pXmlNode.GetAttrInt("ParticleID", 0);
			// A missing ParticleID reads as 0, so it fails the same way as an explicit 0.
			if (ParticleID == 0)
			{
				JLogger.WriteError("ParticleID값이 없습니다. (EffectActive)\n");
				return false;
			}
			return true;
		}
	}
}
