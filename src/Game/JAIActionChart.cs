/*
 * Builds AI action chart objects from XML. A type string from the node is mapped to an enum, the
 * enum to a concrete subclass, and LoadXML then fills the shared fields, calls the subclass hook
 * ParseXmlNode and loads each Execute child into Executes. Each Execute is created the same way,
 * through JAIActionExecute's own type parser and factory, and in turn loads its Condition
 * children. A false return at any step stops loading, is logged with the chart Name and is passed
 * up to the caller.
 */
using System.Xml;
using System.Collections.Generic;

namespace Zensator.Game
{
	/// <summary>
	/// Base of the AI action charts; subclasses supply AIActionChartType and may override
	/// ParseXmlNode to read their own attributes.
	/// </summary>
	public abstract class JAIActionChart : JActionBaseNode
	{		
		/// <summary>
		/// Filled by LoadExecute in document order; entries created before a failing Execute stay
		/// in the list.
		/// </summary>
		public List<JAIActionExecute> Executes 	= new List<JAIActionExecute>();
		public string	Name;
		public int		Hashcode;
		public string	RunActionName;
		public int		RunActionChartCode;
		public bool		Gravity;
		public bool		CheckAllFrame;
		public bool		NoteOnMinimap;
		public bool		IgnoreThreat;
		public bool LookAtTarget;
		public eAIActionChartRotType	RotType;
		public string 	EndAIActionName;
		public int		EndAIActionCode;
		public bool StartTimer = false;
		public int 		EndBlendtime;
		public bool ReturnPrevTarget = false;
		public bool DisableRotateAtEvent = false;
		
		public abstract eAIActionChartType AIActionChartType
		{
			get;
		}
		
		public bool 	LoadXML( XmlNode pXMLNode, JActionScript pActionData )
		{			
			Name = pXMLNode.GetNodeValue();
			// Hashed with JGameUtil.ComputeHashCode from the node's text, not from an attribute.
			Hashcode = JGameUtil.ComputeHashCode( Name );

			// Defaults to true when the attribute is absent, although the field initializer is
			// false.
			StartTimer = pXMLNode.GetAttrBool( "StartTimer", true );
			RunActionName = pXMLNode.GetAttr( "RunActionName" );
			// Every chart type except Damage must name a run action; an empty RunActionName fails
			// the load before ParseXmlNode runs.
			if ((AIActionChartType != eAIActionChartType.Damage) && (RunActionName == "")) {
				JLogger.WriteError ("수행 액션 이름 정보가 없습니다.({0}) : RunActionName = \n", Name);
				return false;
			}
			
			// Subclass attributes are read after the common header, and nothing below touches
			// RotType or LookAtTarget, so the values ParseXmlNode sets for them are kept.
			if ( !ParseXmlNode( pXMLNode, pActionData ) )
			{
				JLogger.WriteError("LoadAIAction error({0})\n", Name);
				return false;
			}
		
			if (!LoadExecute( pXMLNode.SelectNodes("Execute"), pActionData ) )
			{
				JLogger.WriteError("LoadExecute error({0})\n", Name);
				return false;
			}

			// Optional child; without it EndAIActionName, EndBlendtime and ReturnPrevTarget keep
			// their default values.
			XmlNode AIActionEndNode = pXMLNode.GetChild( "AIActionEnd" );
			if( AIActionEndNode != null ) 
			{
				EndAIActionName = AIActionEndNode.GetNodeValue();
				EndBlendtime = AIActionEndNode.GetAttrInt("BlendTime", 0);
				ReturnPrevTarget = AIActionEndNode.GetAttrBool("ReturnPreTarget", false);
			}
			
			// When the ref overload returns false, Gravity is forced to true, so a chart without
			// the attribute keeps gravity on; NoteOnMinimap below follows the same rule.
			if (!pXMLNode.GetAttrBool( "Gravity", ref Gravity))
			{
				Gravity = true;
			}
			
			if (!pXMLNode.GetAttrBool("OnMinimap", ref NoteOnMinimap))
			{
				NoteOnMinimap = true;
			}
			
			CheckAllFrame = pXMLNode.GetAttrBool( "CheckAllFrame", false );

			IgnoreThreat = pXMLNode.GetAttrBool("IgnoreThreat", false);
			
			DisableRotateAtEvent = pXMLNode.GetAttrBool( "DisableRotateAtEvent", false );

			return true;
		}
		
		/// <summary>
		/// Maps a chart type to a new, empty instance; None or any unlisted value logs an error and
		/// returns null, so callers must check before calling LoadXML.
		/// </summary>
		public static JAIActionChart 	Create_AIActionChart( eAIActionChartType type )
		{
			switch( type )
			{
				case eAIActionChartType.Wait: return new C9AIActionChart_Wait();
				case eAIActionChartType.WaitOrder: return new C9AIActionChart_WaitOrder();
				case eAIActionChartType.Move: return new JAIActionChart_Move();
				case eAIActionChartType.Attack: return new C9AIActionChart_Attack();
				case eAIActionChartType.AttackWaitWalk: return new C9AIActionChart_AttackWaitWalk();
				case eAIActionChartType.Damage: return new C9AIActionChart_Damage();
				case eAIActionChartType.FlyTurning: return new C9AIActionChart_FlyTurning();
				case eAIActionChartType.FlyTarget: return new C9AIActionChart_FlyTarget();
				case eAIActionChartType.Skill: return new C9AIActionChart_Skill();
				case eAIActionChartType.Order: return new C9AIActionChart_Order();
				case eAIActionChartType.ToCelling: return new C9AIActionChart_ToCelling();
				case eAIActionChartType.AirMoving: return new C9AIActionChart_AirMoving();
				case eAIActionChartType.Threat: return new C9AIActionChart_Threat();
				case eAIActionChartType.LandTarget: return new C9AIActionChart_LandTarget();
				case eAIActionChartType.Teleport: return new C9AIActionChart_Teleport();
				case eAIActionChartType.MoveJump: return new C9AIActionChart_MoveJump();
				case eAIActionChartType.Evasion: return new C9AIActionChart_Evasion(); 
				case eAIActionChartType.Defence : return new C9AIActionChart_Defence();
			}
			
			JLogger.WriteError( string.Format( "타입이 없습니다.. AIActionChartType" ) );
			return null;
		}
		
		public static eAIActionChartType 		Parse_GetAIActionChartType( string strParameter )
		{	
			if ( string.IsNullOrEmpty(strParameter) ) 
			{
				JLogger.WriteError( string.Format( "타입이 없습니다.. AIActionChartType" ) );
			}
			else 
			{
				// Only the first token is compared, case-sensitively, and the XML name
				// EvasionDirection maps to Evasion; null or empty text and unknown names both log
				// an error and end at None.
				string strToken = strParameter.GetToken( 0 );
				if ( strToken == "Wait" ) return eAIActionChartType.Wait;
				else if ( strToken == "WaitOrder" ) return eAIActionChartType.WaitOrder;
				else if ( strToken == "Move" ) return eAIActionChartType.Move;
				else if ( strToken == "Attack" ) return eAIActionChartType.Attack;
				else if ( strToken == "AttackWaitWalk" ) return eAIActionChartType.AttackWaitWalk;
				else if ( strToken == "Damage" ) return eAIActionChartType.Damage;
				else if ( strToken == "FlyTurning" ) return eAIActionChartType.FlyTurning;
				else if ( strToken == "FlyTarget" ) return eAIActionChartType.FlyTarget;
				else if ( strToken == "Skill" ) return eAIActionChartType.Skill;
				else if ( strToken == "Order" ) return eAIActionChartType.Order;
				else if ( strToken == "ToCelling" ) return eAIActionChartType.ToCelling;
				else if ( strToken == "AirMoving" ) return eAIActionChartType.AirMoving;
				else if ( strToken == "Threat" ) return eAIActionChartType.Threat;
				else if ( strToken == "LandTarget" ) return eAIActionChartType.LandTarget;
				else if ( strToken == "Teleport" ) return eAIActionChartType.Teleport;
				else if ( strToken == "MoveJump" ) return eAIActionChartType.MoveJump;
				else if ( strToken == "EvasionDirection" ) return eAIActionChartType.Evasion;
				else if ( strToken == "Defence") return eAIActionChartType.Defence;
				
				JLogger.WriteError( string.Format( "알수없는 타입({0}) . AIActionChartType", strParameter ) );
			}
			
			return eAIActionChartType.None;
		}
		
		public static eActionScriptAI_SkillType 	Parse_GetAISkillType( string strParameter )
		{
			// Empty or unrecognized text yields None, the same result as the explicit "None".
			if ( strParameter.Length > 0 ) 
			{
				if ( strParameter == "None" ) 			return eActionScriptAI_SkillType.None;
				else if ( strParameter == "Alert" ) 	return eActionScriptAI_SkillType.Alert;
				else if ( strParameter == "Summon" ) 	return eActionScriptAI_SkillType.Summon;
			}
			return eActionScriptAI_SkillType.None;
		}
		
		/// <summary>
		/// Default hook accepts every node; C9AIActionChart_Damage relies on it because it reads no
		/// attributes of its own.
		/// </summary>
		public virtual bool		ParseXmlNode( XmlNode node, JActionScript name )
		{
			return true;
		}
		
		public bool 		LoadExecute( XmlNodeList node, JActionScript name )
		{
			for ( int i = 0; i < node.Count; i++ )
			{
				// The Type text becomes an enum and then an instance; an unknown Type gives None,
				// the factory returns null, and that Execute node is skipped without failing the
				// chart.
				JAIActionExecute pTempAIActionExecute = JAIActionExecute.Create_AIExecute( JAIActionExecute.Parse_GetExecuteType( node[i].GetAttr( "Type" ) ) );
				if ( pTempAIActionExecute != null ) 
				{
					if ( pTempAIActionExecute.LoadXML( node[i], name ) == false ) 
					{
						JLogger.WriteError( string.Format( "LoadExecute Failed.. AIActionChart" ) );
						return false;
					}
					
					Executes.Add( pTempAIActionExecute );
				}
			}
			
			return true;
		}
	}
}
