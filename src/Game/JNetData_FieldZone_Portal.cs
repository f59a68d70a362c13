/*
 * Portal zone marker adding nothing to JNetData_FieldZone.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_FieldZone_Portal : JNetData_FieldZone
	{
	}
}
