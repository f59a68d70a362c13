/*
 * Loads a timer frame event: after the base loader, a non-empty Name is required and its hash code
 * is cached, Time defaults to 0, and the ControlType text is converted to a timer operation.
 */
using System.Collections.Generic;
using System.Xml;


namespace Zensator.Game
{
	/// <summary>
	/// TimeLimitCount (제한 시간 내 몬스터 처리) 콘텐츠를 위한 이벤트 데이터
	/// </summary>
	public class JActionFrameEventPlayerTimer : JActionFrameEvent
	{
		public string						Name			= null;
		public int							NameHashCode;
		public float						Time;
		public eActionScriptTimerOperation	ControlType;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.PlayerTimer; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventPlyaerTimer" : pszClassName ) )
				return false;
			
			Name = pXmlNode.GetAttr( "Name" );
			if ( string.IsNullOrEmpty(Name) ) 
			{
				JLogger.WriteError( "Name값이 없습니다.(JActionFrameEventPlyaerTimer)\n" );
				return false;
			}	
			
			// The hash of Name is kept so the name can be compared as an int; equal names give
			// equal codes within one run.
			NameHashCode = Name.GetHashCode();
			Time = pXmlNode.GetAttrFloat( "Time", 0f );
			
			string szNodeName = pXmlNode.GetAttr( "ControlType" );
			ControlType = JGameUtil.StringToPlayerTimerControlType( szNodeName );
			
			return true;
		}
	}
}
