/*
 * Loads a frame event that creates a map object: after the base loader, a nonzero ObjectID is
 * required, and each named start, remain and end effect file is stored and added to the shared
 * effect preload list.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	/// <summary>
	/// 맵 오브젝트 생성 프레임 이벤트 데이터
	/// </summary>
	public class JActionFrameEventCreateObjectScene : JActionFrameEvent
	{
		public int						ObjectID;
		public bool						DamageDelete		= false;
		public string					StartEffectFilename;
		public string					RemainEffectFilename;
		public string					EndEffectFilename;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.CreateObjectScene; } }
		public override bool						LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventCreateObjectScene" : pszClassName ) )
				return false;
			
			ObjectID = pXmlNode.GetAttrInt( "ObjectID", 0 );
			
			// ObjectID defaults to 0, so 0 means absent and fails the load before any effect name
			// reaches the preload list.
			if ( ObjectID == 0 ) 
			{
				JLogger.WriteError( "ObjectID 값이 없습니다.(JActionFrameEventCreateObjectScene)\n" );
				return false;
			}	
			
			DamageDelete = pXmlNode.GetAttrBool( "DamageDelete", false );
			StartEffectFilename = pXmlNode.GetAttr( "StartEffect" );
			// Only non-empty names are queued, so a node with just StartEffect adds one entry; the
			// caller's list is appended to, not cleared.
			if ( !string.IsNullOrEmpty( StartEffectFilename ) )
			{
				lstPreloadEffect.Add( StartEffectFilename );
			}	
			
			RemainEffectFilename = pXmlNode.GetAttr( "RemainEffect" );
			if ( !string.IsNullOrEmpty( RemainEffectFilename ) )
			{
				lstPreloadEffect.Add( RemainEffectFilename );
			}	
			
			EndEffectFilename = pXmlNode.GetAttr( "EndEffect" );
			if ( !string.IsNullOrEmpty( EndEffectFilename ) ) 
			{
				lstPreloadEffect.Add( EndEffectFilename );
			}	

			return true;
		}
	}
}
