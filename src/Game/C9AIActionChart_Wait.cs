/*
 * Holds a wait step of an AI action chart; ParseXmlNode reads the rotation type, the look-at flag
 * and IgnoreCheckTarget from one node, each with a default, and always returns true.
 */
using System.Xml;

namespace Zensator.Game
{
	public class C9AIActionChart_Wait : JAIActionChart
	{
		public bool IgnoreCheckTarget;
		public override eAIActionChartType AIActionChartType
		{
			get
			{
				return eAIActionChartType.Wait;
			}
		}
		
		public override bool		ParseXmlNode( XmlNode node, JActionScript name )
		{
			RotType = JUtil.ParseEnum<eAIActionChartRotType>( node.GetAttr( "RotationType" ), eAIActionChartRotType.Smooth );
			LookAtTarget = node.GetAttrBool( "LookAtTarget", false );
			IgnoreCheckTarget = node.GetAttrBool( "IgnoreCheckTarget", false );
			return true;
		}
		
	}	
}
