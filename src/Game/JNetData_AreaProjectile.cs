/*
 * Area projectile marker; it adds nothing to JNetData_Effect.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_AreaProjectile : JNetData_Effect
	{
	}
}
