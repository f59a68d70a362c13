using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	/// <summary>
	/// 프레임 이벤트 데이터
	/// </summary>
	public class JActionFrameEventSetClientCameraMode : JActionFrameEvent
	{
		public eActionScriptCameraEventType		CameraEventType;
		/// <summary>
		/// 적용 종료 프레임
		/// </summary>
		public float							EndFrame		= 0.0f;
		/// <summary>
		/// 어떤 모드로 바꿀지 여부
		/// </summary>
		public eGameCameraSubMode_FieldAvatar	ClientCameraMode;
		/// <summary>
		/// 애니메이션의 카메라 상태의 영향을 모두가 받는지 여부
		/// </summary>
		public bool 							AffectEveryone;
		/// <summary>
		/// 카메라 전환 애니메이션 시간
		/// </summary>
		public float							ChangeTime					= 0;
        public eEaseCurveType					FovEffctUseEaseCurveType	= eEaseCurveType.EaseInQuad;

		/// <summary>
		/// JustAnimation일때 사용할 Bone Name
		/// </summary>
		public string							BoneName					= "Bip01 Head";

		/// <summary>
		/// 달릴때 FOV증가량
		/// </summary>
		public float							FovDiffer;

		/// <summary>
		/// Dynamic QTE에 사용할 Height 값
		/// </summary>
		public float							Height;

		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.SetClientCameraMode; } }
		/// <summary>
		/// Base fields are loaded first. A base failure stops the load before any camera fields are
		/// read.
		/// </summary>
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventSetClientCameraMode" : pszClassName ) )
				return false;
			
			string	szTemp = pXmlNode.GetAttr("EventType");
			CameraEventType = JGameUtil.StringToCameraEventType( szTemp );
			EndFrame = pXmlNode.GetAttrFloat( "EndFrame", 0.0f );
			
			szTemp = pXmlNode.GetAttr("Mode");
			ClientCameraMode = JGameUtil.StringToClientCameraMode( szTemp );
			
			AffectEveryone = pXmlNode.GetAttrBool( "AffectEveryone", false );
			ChangeTime = pXmlNode.GetAttrFloat( "ChangeTime", 0.0f );

			// This replaces the default "Bip01 Head" with whatever GetAttr returns, even when the
			// attribute is missing.
			BoneName = pXmlNode.GetAttr( "BoneName" );

			// The curve type only changes when the attribute is present. Otherwise it stays
			// EaseInQuad.
			if( pXmlNode.HasAttribute( "FovEffectUseEaseCurveType" ) ) 
            {
                FovEffctUseEaseCurveType = JGameUtil.StringToEaseCurveType(pXmlNode.GetAttr("FovEffectUseEaseCurveType"));
            }

			// 달릴때 FOV증가량
			if ( !pXmlNode.GetAttrFloat( "FovDiffer", ref FovDiffer ) )
				FovDiffer = 60f;

			// QTE에 사용할 Height값
			if ( !pXmlNode.GetAttrFloat( "Height", ref Height ) )
				Height = 0.5f;

			return true;
		}
	}
}
