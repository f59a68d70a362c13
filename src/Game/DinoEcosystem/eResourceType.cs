namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Resources counted in the HUD (DeResourceManager), in the order of its counters.
	/// </summary>
	public enum eResourceType
	{
		Energy = 0,
		Plant,
		Animal,
	}
}
