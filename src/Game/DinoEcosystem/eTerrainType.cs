namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Kind of a terrain row (MiddleCategory when LargeCategory is Terrain).
	/// </summary>
	public enum eTerrainType
	{
		Land = 0,
		Building,
	}
}
