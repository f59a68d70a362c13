/*
 * Loads an attack-move frame event from one XML node: the base loader runs first, then EndFrame
 * and MoveSpeed must be nonzero, and the move direction is converted from text.
 */
using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	// 프레임 이벤트 데이터
	public class JActionFrameEventAttackMove : JActionFrameEvent
	{
		/// <summary>
		/// 프레임 이벤트 종료 프레임
		/// </summary>
		public int						EndFrame;
		/// <summary>
		/// 스탠스 이동 방식
		/// </summary>
		public eActionScriptMoveDirection	MoveDirection		= eActionScriptMoveDirection.Front;
		/// <summary>
		/// 스탠스 이동 속도
		/// </summary>
		public float						MoveSpeed		= 0;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.AttackMove; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			// A null or empty class name is replaced by this class's name for the base loader; if
			// that loader fails, no field here is set.
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventAttackMove" : pszClassName ) )
				return false;
			
			EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);
			// 0 is the default, so a missing EndFrame and EndFrame="0" both fail; MoveSpeed below
			// follows the same rule.
			if ( EndFrame == 0 ) 
			{
				JLogger.WriteError(string.Format( "EndFrame 값이 없습니다.(AttackMove)\n" ));
				return false;
			}	
			
			MoveSpeed = pXmlNode.GetAttrFloat("MoveSpeed", 0f);
			if( MoveSpeed == 0f ) 
			{
				JLogger.WriteError(string.Format( "MoveSpeed 값이 없습니다.(AttackMove)\n" ));
				return false;
			}	
			
			string szTemp = pXmlNode.GetAttr( "MoveDirection" );
			MoveDirection = JGameUtil.StringToMoveDirection( szTemp );
			
			return true;
		}
	}
}
