namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// Fixed values of the game.
	/// </summary>
	public static class DeConstant
	{
		/// <summary>
		/// FieldObject row keys of the tiles that toggling water builds.
		/// </summary>
		public static class eFieldObjectKey
		{
			public const int WaterTile = 102;
			public const int FloorTile = 103;
		}
	}
}
