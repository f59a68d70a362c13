using UnityEngine;

namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// A grid of tiles that a rule tile reads its neighbours from (DcFieldTileLayer).
    /// </summary>
    public interface ITileMap<T>
    {
        T GetTile(Vector2Int tilePosition);
    }
}
