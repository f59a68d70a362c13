/*
 * Loads a bone-scale frame event after the base loader succeeds: BoneName and a nonzero Rate are
 * required, while Scale, Return and ChildBone fall back to one, false and false.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
	// 프레임 이벤트 데이터
	public class JActionFrameEventBoneScale : JActionFrameEvent
	{
		public string	BoneName	= null;
		/// <summary>
		/// BoneIndex is not set by LoadXML.
		/// </summary>
		public int		BoneIndex;
		public bool		Return 		= false;
		public bool		ChildBone		= false;
		/// <summary>
		/// 적용될 Scale 값
		/// </summary>
		public Vector3	Scale;
		/// <summary>
		/// 원본 Bone Scale로 되돌려지는 Rate
		/// </summary>
		public float	ScaleRate;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.BoneScale; } }
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventBoneScale" : pszClassName ) )
				return false;
			
			BoneName = pXmlNode.GetAttr( "BoneName" );
			if ( string.IsNullOrEmpty( BoneName ) ) 
			{
				JLogger.WriteError( "BoneName값이 없습니다.(BoneScale)\n" );
				return false;
			}	
			
			// A missing Scale yields Vector3.one, that is (1, 1, 1).
			Scale = pXmlNode.GetAttrVector3( "Scale", UnityEngine.Vector3.one );
			
			ScaleRate = pXmlNode.GetAttrFloat( "Rate", 0f );
			// Rate defaults to 0, so a node without it fails here, and Return and ChildBone are
			// read only once this check passes.
			if ( ScaleRate == 0f ) 
			{
				JLogger.WriteError("Rate값이 없습니다.(BoneScale)\n" );
				return false;
			}	
			Return = pXmlNode.GetAttrBool( "Return", false );
			ChildBone = pXmlNode.GetAttrBool( "ChildBone", false );
			return true;
		}
	}
}
