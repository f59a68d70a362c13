namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Land kind of a terrain row (FieldObject SmallCategory). The land paints take the values below
	/// Water, each the index of its material in DeRoot.Resources.TileMats (5 slots); Max marks a tile with no row.
	/// </summary>
	public enum eLandType
	{
		Water = 4,
		Max,
	}
}
