/*
 * A frame event pairing a trail Index with an integer Color. It reads only these two attributes,
 * and a 0 in either logs an error and fails the load.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSwordTrailColor : JActionFrameEvent
	{
		public int Index;

		public int Color;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.SwordTrailColor;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			// Index is checked first, so a node missing both values reports only the Index error.
			Index = pXmlNode.GetAttrInt("Index", 0);
			if (Index == 0)
			{
				JLogger.WriteError("Index값이 없습니다.(SwordTrailColor)\n");
				return false;
			}
			Color = pXmlNode.GetAttrInt("Color", 0);
			if (Color == 0)
			{
				JLogger.WriteError("Color값이 없습니다.(SwordTrailColor)\n");
				return false;
			}
			return true;
		}
	}
}
