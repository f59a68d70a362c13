/*
 * Defines a lock-target-position frame event with no fields of its own; LoadXML only forwards to
 * the base loader, passing this class's name when none is given, and returns its result.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	// 프레임 이벤트 데이터
	public class JActionFrameEventLockTargetPosition : JActionFrameEvent
	{
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.LockTargetPosition; } }		
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventLockTargetPosition" : pszClassName ) )
				return false;
			
			return true;
		}
	}
}
