using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
	/// <summary>
	/// A grid of tiles that a rule tile reads its neighbours from (DeFieldTileLayer).
	/// </summary>
	public interface ITileMap<T>
	{
		T GetTile( Vector3Int tilePosition );
	}
}
