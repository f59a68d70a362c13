/*
 * A frame event pairing a trail Index with a texture name. It reads only these two attributes, and
 * an Index of 0 or a missing or empty Texture logs an error and fails the load.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSwordTrailTexture : JActionFrameEvent
	{
		public int Index;

		public string Texture;

		public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.SwordTrailTexture;

		public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
		{
			Index = pXmlNode.GetAttrInt("Index", 0);
			if (Index == 0)
			{
				JLogger.WriteError("Index값이 없습니다.(SwordTrailTexture)\n");
				return false;
			}
			Texture = pXmlNode.GetAttr("Texture");
			if (string.IsNullOrEmpty(Texture))
			{
				JLogger.WriteError("Texture값이 없습니다.(SwordTrailTexture)\n");
				return false;
			}
			return true;
		}
	}
}
