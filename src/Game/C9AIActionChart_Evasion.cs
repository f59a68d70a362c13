/*
 * Holds an evasion step of an AI action chart and fills it from one XML node; ParseXmlNode gives
 * each attribute a default, so it never fails and always returns true.
 */
using System.Xml;

namespace Zensator.Game
{
	public class C9AIActionChart_Evasion : JAIActionChart
	{
		public eActionScriptEvasionDirection EvasionDir = eActionScriptEvasionDirection.BACK;
		public bool			CurvedPath							= false;
		public float			MinRange							= 0.0f;
		public float			MoveSpeed							= 0.0f;
		public float          TargetDistance;
		public eActionScriptMoveApplyType ApplyMoveTimeType;
		
		/// <summary>
		/// StartPosition, DestPosition and DestDistance are not touched by ParseXmlNode.
		/// </summary>
		public UnityEngine.Vector3              StartPosition                       = UnityEngine.Vector3.zero;
		public UnityEngine.Vector3              DestPosition                        = UnityEngine.Vector3.zero;
		public float                            DestDistance                        = 0.0f;
		public bool                             UsePathFind                         = false;

		public override eAIActionChartType AIActionChartType
		{
			get
			{
				return eAIActionChartType.Evasion;
			}
		}
		
		/// <summary>
		/// The JActionScript argument serves only to resolve AwayRange through FindAIBaseInfo,
		/// which falls back to 0.
		/// </summary>
		public override bool		ParseXmlNode( XmlNode node, JActionScript name )
		{
			// 회피할 거리
			MinRange = name.FindAIBaseInfo( node.GetAttr("AwayRange"), 0.0f );
			MoveSpeed = node.GetAttrFloat( "MoveSpeed", 0.0f );
			CurvedPath = node.GetAttrBool( "CurvedPath", false );
			RotType = JUtil.ParseEnum<eAIActionChartRotType>( node.GetAttr( "RotationType" ), eAIActionChartRotType.Smooth );
			LookAtTarget = node.GetAttrBool( "LookAtTarget", true );
			// A missing Distance gives 3, and a missing LookAtTarget gives true.
			TargetDistance = node.GetAttrFloat( "Distance", 3f );
			UsePathFind = node.GetAttrBool( "UsePathFind", false );
			string szTemp = node.GetAttr( "EvasionDirection" );
			EvasionDir = JGameUtil.StringToEvasionDirection( szTemp );

			string applyTimeType = node.GetAttr("MoveApplyStandard");
			// The test is exact and case-sensitive: only "SetActionFrame" selects SetActionFrame,
			// while a missing value or other text such as "setactionframe" gives Entire.
			if( applyTimeType == "SetActionFrame" ) 
			{
				ApplyMoveTimeType = eActionScriptMoveApplyType.SetActionFrame;
			}
			else
			{
				ApplyMoveTimeType = eActionScriptMoveApplyType.Entire;
			}

			return true;
		}
	}
}
