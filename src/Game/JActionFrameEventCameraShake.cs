using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	/// <summary>
	/// 프레임 이벤트 데이터
	/// </summary>
	public class JActionFrameEventCameraShake : JActionFrameEvent
	{
		public eActionScriptShakeEventType	ShakeEventType;
		/// <summary>
		/// 적용 종료 프레임
		/// </summary>
		public float						EndFrame			= 0f;
		/// <summary>
		/// (카메라 이펙트에서 사용하는 값) 흔들리는 시간(초)
		/// </summary>
		public float						Time				= 0f;
		/// <summary>
		/// (카메라 이펙트에서 사용하는 값) 흔들리는 강도
		/// </summary>
		public float						Scale				= 0f;
		/// <summary>
		/// (카메라 이펙트에서 사용하는 값) 흔들림의 유효 범위(제곱)
		/// </summary>
		public float						SqrRadius			= 0f;
		/// <summary>
		/// (카메라 이펙트에서 사용하는 값) 거리에 따른 감쇄 처리
		/// </summary>
		public bool							DistanceAttenuation;
		/// <summary>
		/// (카메라 이펙트에서 사용하는 값) 시간에 따른 감쇄 처리
		/// </summary>
		public bool							TimeAttenuation;
		/// <summary>
		/// 확실하게 적용, false면 바닥을 디딜 때에만 적용됨
		/// </summary>
		public bool							Sure				= false;
		
		public override eActionScriptFrameEventType	FrameEventType { get { return eActionScriptFrameEventType.CameraShake; } }
		/// <summary>
		/// A non-empty pszClassName means a subclass is loading. In that case a missing ShakeTime
		/// or ShakeScale fails the load, while a direct load keeps the value 0.
		/// </summary>
		public override bool							LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			string szTemp = pXmlNode.GetAttr("EventType");
			ShakeEventType = JGameUtil.StringToShakeEventType( szTemp );
			// These two values are read before base.LoadXML, so they are set even when the base
			// load fails.
			EndFrame = pXmlNode.GetAttrFloat( "EndFrame", 0f );
			
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventCameraShake" : pszClassName ) )
				return false;
			
			if ( !pXmlNode.GetAttrFloat( "ShakeTime", ref Time ) && !string.IsNullOrEmpty( pszClassName ) )
				return false;
			
			if ( !pXmlNode.GetAttrFloat( "ShakeScale", ref Scale ) && !string.IsNullOrEmpty( pszClassName ) )
				return false;
			
			float fShakeRadius = pXmlNode.GetAttrFloat( "ShakeRadius", 10f );
			// The radius is stored squared so it can be compared with squared distances. For
			// example, the default of 10 gives 100.
			SqrRadius = fShakeRadius * fShakeRadius;
			
			DistanceAttenuation = pXmlNode.GetAttrBool( "DistanceAttenuation", true );
			TimeAttenuation = pXmlNode.GetAttrBool( "TimeAttenuation", true );
			Sure = pXmlNode.GetAttrBool( "Sure", false );
			
			return true;
		}
	}
}
