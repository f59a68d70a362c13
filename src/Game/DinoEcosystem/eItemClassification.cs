namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Item groups of the virtual inventory, one key list each (DeClientInstance.VirtualItemKeys), in the
	/// order of the inventory tabs: terrain, plant, animal, climate.
	/// </summary>
	public enum eItemClassification
	{
		Terrain = 0,
		Plant,
		Animal,
		Climate,
		Max,
	}
}
