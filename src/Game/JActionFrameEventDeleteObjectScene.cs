/*
 * Loads a frame event that removes a map object: the base loader runs first, then ObjectID is read
 * and must be nonzero.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	/// <summary>
	/// 맵 오브젝트 소멸 프레임 이벤트 데이터
	/// </summary>
	public class JActionFrameEventDeleteObjectScene : JActionFrameEvent
	{
		public int ObjectID;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.DeleteObjectScene; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventDeleteObjectScene" : pszClassName ) )
				return false;
			
			ObjectID = pXmlNode.GetAttrInt( "ObjectID", 0 );
			// 0 is both the default and a rejected value, so a missing ObjectID logs an error and
			// fails the load.
			if ( ObjectID == 0 ) 
			{
				JLogger.WriteError( "ObjectID 값이 없습니다.(Effect)\n" );
				return false;
			}
			
			return true;
		}
	}
}
