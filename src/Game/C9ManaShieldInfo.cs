/*
 * Plain mutable holder of a use flag, two float rates and two integer hit counts.
 */
namespace Zensator.Game
{
	public class C9ManaShieldInfo
	{
		public bool Use;

		public float ApplyRate;

		public float ManaRate;

		public int HitCount;

		public int CurHitCount;
	}
}
