/*
 * Loads a player-value frame event: a non-empty Name is required and only its hash code is kept,
 * Value defaults to 0, and the Operation text is converted to a variable operation.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	/// <summary>
	/// ExecuteAction2(모션 연기 콘텐츠) 를 위한 이벤트 데이터
	/// </summary>
	public class JActionFrameEventPlayerValue : JActionFrameEvent
	{
		public int							NameCode;
		public int							Value;
		public eActionScriptVariableOperation			OperationType;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.PlayerValue; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventPlayerValue" : pszClassName ) )
				return false;
			
			string szTemp = pXmlNode.GetAttr( "Name");
			if ( string.IsNullOrEmpty(szTemp) ) 
			{
				JLogger.WriteError( "Name값이 없습니다. JActionFrameEventPlayerValue" );
				return false;
			}	
			
			// Only the hash is stored; unlike the timer event, which keeps both, the Name string
			// itself is dropped.
			NameCode = szTemp.GetHashCode();
			Value = pXmlNode.GetAttrInt("Value", 0);
			
			szTemp = pXmlNode.GetAttr("Operation");
			OperationType = JGameUtil.StringToSetValueType( szTemp );
			
			return true;
		}
	}
}
