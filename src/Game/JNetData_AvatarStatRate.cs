/*
 * Serializable set of five float rates for move speed, attack speed, HP, damage and experience.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_AvatarStatRate
	{
		public float MoveSpeedRate;

		public float AttackSpeedRate;

		public float HPRate;

		public float DamageRate;

		public float ExpRate;
	}
}
