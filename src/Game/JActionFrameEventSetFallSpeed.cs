/*
 * Loads a fall-speed frame event whose only setting is Speed, read after the base loader succeeds.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSetFallSpeed : JActionFrameEvent
	{
		public float Speed = -500.0f;

		public override eActionScriptFrameEventType FrameEventType { get { return eActionScriptFrameEventType.SetFallSpeed; } }
		public override bool LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventSetFallSpeed" : pszClassName ) )
				return false;

			// An absent Speed gives 0, not the -500 initializer, which remains only if the base
			// loader fails.
			Speed = pXmlNode.GetAttrFloat( "Speed" , 0.0f );

			return true;
		}
	}
}
