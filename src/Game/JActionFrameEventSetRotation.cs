/*
 * Loads a rotation frame event: after the base loader, EndFrame and Angle are read as integers and
 * both must be nonzero, or an error is logged and loading fails.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	// 프레임 이벤트 데이터
	public class JActionFrameEventSetRotation : JActionFrameEvent
	{
		public int	EndFrame;
		public int	RotationAngle;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.SetRotation; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventSetRotation" : pszClassName ) )
				return false;
			
			EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
			if ( EndFrame == 0 ) 
			{
				JLogger.WriteError("EndFrame값이 없습니다.(FrameDelay)\n");
				return false;
			}	
			
			RotationAngle = pXmlNode.GetAttrInt("Angle", 0);
			// 0 doubles as the missing-value default, so Angle="0" is rejected, while a negative
			// angle such as -90 passes.
			if ( RotationAngle == 0 ) 
			{
				JLogger.WriteError("Angle값이 없습니다.(Angle)\n");
				return false;
			}	

			return true;
		}
	}
}
