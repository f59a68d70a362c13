/*
 * Player spawn area marker adding nothing to JNetData_FieldZone.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_FieldZone_PlayerSpawnArea : JNetData_FieldZone
	{
	}
}
