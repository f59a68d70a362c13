namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// FieldObject row keys the code names.
	/// </summary>
	public enum eFieldObjectType
	{
		Tile_Grass = 101,
	}
}
