/*
 * Ray projectile marker adding nothing to JNetData_Effect.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_RayProjectile : JNetData_Effect
	{
	}
}
