using System.Collections.Generic;
using System.Xml;

namespace Zensator.Game
{
	public class JActionFrameEventSlowMotion : JActionFrameEvent
	{
		public float RemainTime =1f;
		public float EndTime =1f;

		public float TargetMultiply = 0.3f; // 변경할 TimeScale

		public float StartTime; // 실제로 슬로우 모션 속도에 적용되는 시간 (frame단위)

		public override eActionScriptFrameEventType FrameEventType { get { return eActionScriptFrameEventType.SlowMotion; } }

		/// <summary>
		/// Each missing attribute gives 0 and replaces the field's initial value. For example, a
		/// missing TargetMultiply becomes a timescale of 0, not 0.3.
		/// </summary>
		public override bool LoadXML( XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName )
		{
			if ( !base.LoadXML( pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty( pszClassName ) ? "JActionFrameEventCharacterAlpha" : pszClassName ) )
				return false;
			//change timescale to RemainTime seconds
			RemainTime = pXmlNode.GetAttrFloat("RemainTime", 0f);
			
			//change timescale back EndTime seconds
			EndTime = pXmlNode.GetAttrFloat("EndTime", 0f);
			
			//target Timescale
			TargetMultiply = pXmlNode.GetAttrFloat("TargetMultiply", 0f); 
			
			//change timescale after StartTime seconds
			StartTime  = pXmlNode.GetAttrFloat("StartTime", 0f); 
			
			return true;
		}
		
	}
}
