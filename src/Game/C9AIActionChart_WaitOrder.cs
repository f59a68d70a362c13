/*
 * Holds a wait-order step of an AI action chart, reading only the inherited rotation type (default
 * Smooth) and look-at flag (default false); parsing never fails.
 */
using System.Xml;

namespace Zensator.Game
{
	public class C9AIActionChart_WaitOrder : JAIActionChart
	{
		public override eAIActionChartType AIActionChartType
		{
			get
			{
				return eAIActionChartType.WaitOrder;
			}
		}
		
		public override bool		ParseXmlNode( XmlNode node, JActionScript name )
		{
			RotType = JUtil.ParseEnum<eAIActionChartRotType>( node.GetAttr( "RotationType" ), eAIActionChartRotType.Smooth );
			LookAtTarget = node.GetAttrBool( "LookAtTarget", false );
			
			return true;
		}
		
	}	
}
