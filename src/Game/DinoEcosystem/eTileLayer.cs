namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Layers of the field tile grid, one DeFieldTileLayer each (DeBackground.MakeFieldTileLayers); a save
	/// keeps one TileData slot per layer up to Max.
	/// </summary>
	public enum eTileLayer
	{
		Ground = 0,
		Farmland,
		Wasteland,
		Max,
	}
}
