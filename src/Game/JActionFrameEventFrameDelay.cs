/*
 * Loads a frame-delay event: after the base loader succeeds, DelayFrame must be above 0 and
 * EndFrame must be nonzero, and the first failing check logs an error and returns false.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	// 프레임 이벤트 데이터
	public class JActionFrameEventFrameDelay : JActionFrameEvent
	{
		public int		EndFrame;
		/// <summary>
		/// The initializer of 1 survives only if the base loader fails, since DelayFrame is then
		/// read with a default of 0.
		/// </summary>
		public float	DelayFrame		= 1f;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.FrameDelay; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventFrameDelay" : pszClassName ) )
				return false;
			
			DelayFrame = pXmlNode.GetAttrFloat("DelayFrame", 0f);
			if ( DelayFrame <= 0f) 
			{
				JLogger.WriteError(string.Format( "DelayFrame값은 0보다 작거나 같을수 없습니다.(FrameDelay)\n" ));
				return false;
			}	
			
			EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
			if ( EndFrame == 0 ) 
			{
				JLogger.WriteError(string.Format( "EndFrame값이 없습니다.(FrameDelay)\n" ));
				return false;
			}	
			
			return true;
		}
	}
}
