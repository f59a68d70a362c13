/*
 * Event zone marker with no fields beyond JNetData_FieldZone.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_FieldZone_EventZone : JNetData_FieldZone
	{
	}
}
