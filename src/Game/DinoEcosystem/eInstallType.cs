namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// What a FieldObject row places (LargeCategory); also the inventory tab and the quick-slot index.
	/// </summary>
	public enum eInstallType
	{
		None = -1,
		Terrain = 0,
		Plant,
		Animal,
		Climate,
	}
}
