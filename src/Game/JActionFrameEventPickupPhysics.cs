/*
 * Defines a pickup-physics frame event with no data of its own; loading succeeds exactly when the
 * base loader does, with this class's name substituted for an empty one.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{	
	public class JActionFrameEventPickupPhysics : JActionFrameEvent
	{

		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.PickupPhysics; } }		
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventPickupPhysics" : pszClassName ) )
				return false;
			
			return true;
		}
	}
	
}
