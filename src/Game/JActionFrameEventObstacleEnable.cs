/*
 * Loads an event that switches an obstacle on or off: after the base settings it reads only the
 * Enable flag, which defaults to false when the attribute is absent.
 */
namespace Zensator.Game
{
    public class JActionFrameEventObstacleEnable : JActionFrameEvent
	{
		public bool Enable;

		public override bool LoadXML(System.Xml.XmlNode pXmlNode, System.Collections.Generic.List<string> lstPreloadEffect, System.Collections.Generic.List<string> lstPreloadSound, string pszClassName)
		{
			if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventObstacleEnable"))
			{
				return false;
			}

			Enable = pXmlNode.GetAttrBool("Enable", false);
			return true;
		}

		public override eActionScriptFrameEventType FrameEventType
		{
			get
			{
				return eActionScriptFrameEventType.ObstacleEnable;
			}
		}

	}
}
