/*
 * Keeps one layer of placed field tiles in a 2D grid indexed by tile coordinates, next to a list
 * that holds each placed tile object once. AddTile instantiates an asset, removes anything
 * overlapping its rectangular footprint and writes the tile into each covered cell. RemoveTile
 * clears those cells and destroys the object. Every cell write goes through SetTile, which
 * rebuilds rule-tile models on that cell and its four neighbours, so connected shapes update as
 * tiles change. Bounds checks are delegated to Background.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Zensator.Game.DreamCity
{
    public class DcFieldTileLayer : DcBaseObject, ITileMap<DcFieldTile>
    {
        [Serializable]
        public class NSetting
        {
            public eTileLayer TileLayer;
        }

        public NSetting Setting = new NSetting();

        public eTileLayer TileLayer { get { return Setting.TileLayer; } set { Setting.TileLayer = value; } }
        protected List<DcFieldTile> _tiles = new List<DcFieldTile>();

        /// <summary>
        /// Holds one reference per cell. A tile spanning several cells appears in each of them,
        /// while _tiles holds it only once.
        /// </summary>
        protected DcFieldTile[,] _tileGrids;
        protected Vector2Int _tileCount;
        public Vector2Int TileCount { get { return _tileCount; } }
        public int TileCountX { get { return _tileCount.x; } }
        public int TileCountY { get { return _tileCount.y; } }

        public void Initialize(eTileLayer tileLayer, Vector2Int tileCount)
        {
            TileLayer = tileLayer;
            _tileCount = tileCount;

            initTileMap();
        }

        void initTileMap()
        {
            // The grid takes its size from Background.TileCount, so its dimensions match the
            // bounds that Background.IsValidTile checks and the indexing in GetTile and SetTile
            // stays in range.
            _tileCount = Background.TileCount;

            _tileGrids = new DcFieldTile[_tileCount.x, _tileCount.y];
        }

        #region ITileMap
        public bool IsValidTile(int tileX, int tileY)
        {
            return Background.IsValidTile(tileX, tileY);
        }

        public bool IsValidTile(Vector2Int tilePosition)
        {
            return Background.IsValidTile(tilePosition);
        }

        public bool IsValidWorldPosition(Vector3 worldPosition)
        {
            return Background.IsValidWorldPosition(worldPosition);
        }

        public DcFieldTile GetTile(int tileX, int tileY)
        {
            // Out-of-range coordinates give null instead of throwing. This lets SetTile probe
            // neighbours at the map edge without extra checks.
            if (false == IsValidTile(tileX, tileY)) return null;
            return _tileGrids[tileX, tileY];
        }

        public DcFieldTile GetTile(Vector2Int tilePosition)
        {
            return GetTile(tilePosition.x, tilePosition.y);
        }

        public DcFieldTile GetTile(Vector3 worldPosition)
        {
            // World X maps to tile x and world Z maps to tile y. The height is ignored.
            return GetTile(DcBase.ToTilePosition(worldPosition.x), DcBase.ToTilePosition(worldPosition.z));
        }

		/// <summary>
		/// Picks a model from the tile's rule tile: the first TilingRule whose RuleMatches check
		/// passes against this layer wins, and it also fills in the offset, rotation and scale. A
		/// matching rule instantiates its output on every call.
		/// </summary>
		public void ApplyRuleTile(DcFieldTile tile)
		{
			if (tile == null)
				return;

			if (tile.RuleTile == null)
				return;

			DcFieldRuleTile tileRoot = tile.RuleTile;

			bool applytile = false;
			Vector3 positionOffset = new Vector3(0, 0, 0);
			Quaternion newOffset = Quaternion.Euler(0, 0, 0);
			Vector3 newScale = Vector3.one;

			Vector2Int tilePosition = tile.GetTileStartPosition();

			GameObject newModel = null;
			foreach (DcFieldRuleTile.TilingRule rule in tileRoot.m_TilingRules)
			{
				if (tileRoot.RuleMatches(rule, tilePosition, this, ref positionOffset, ref newOffset, ref newScale))
				{
					applytile = true;

					newModel = rule.Output;
					tile.AppliedRuleTileGuid = rule.RuleTileGuid;
					break;
				}
			}

			// With no match, the tile falls back to BaseModel only when the base rule is not
			// already applied, so an unchanged fallback is not rebuilt.
			if (applytile == false && tileRoot.RuleTileGuid != tile.AppliedRuleTileGuid)
			{
				newModel = tileRoot.BaseModel;
				tile.AppliedRuleTileGuid = tileRoot.RuleTileGuid;

			}
			// newModel stays null when nothing matched and the base rule was already applied. In
			// that case the current model is kept.
			if (newModel != null)
			{
				GameObject tileModel = Instantiate(newModel);
				tile.ChangeModel(tileModel, positionOffset, newOffset, newScale);
			}

		}

		/// <summary>
		/// Neighbours are re-evaluated after the write because their rule matching reads this cell.
		/// Off-map neighbours come back null from GetTile, and ApplyRuleTile ignores them.
		/// </summary>
		public void SetTile(int tileX, int tileY, DcFieldTile tile)
        {
            if (false == IsValidTile(tileX, tileY)) return;
            _tileGrids[tileX, tileY] = tile;

			ApplyRuleTile(GetTile(tileX, tileY));
			ApplyRuleTile(GetTile(tileX - 1, tileY));
			ApplyRuleTile(GetTile(tileX + 1, tileY));
			ApplyRuleTile(GetTile(tileX, tileY - 1));
			ApplyRuleTile(GetTile(tileX, tileY + 1));
		}
		#endregion

		public DcFieldTile AddTile(DcFieldTile tileAsset, Vector3 worldPosition, float rotY)
		{
			if (false == IsValidWorldPosition(worldPosition)) return null;

			DcFieldTile tile = GetTile(worldPosition);
			// Placing the same asset where it already stands returns the existing tile untouched.
			// A different asset there is removed first.
			if (null != tile)
			{
				if (tile.TileAssetId == tileAsset.TileAssetId)
				{
					return tile;
				}

				Debug.Log("Exist Tile:" + tile.TileType);
				RemoveTile(tile);
			}

			Transform parent = transform;
			tile = tileAsset.Instantiate(worldPosition, parent);
			if (null != tile)
			{
				tile.InitServerData(ServerGameRoom);
				tile.gameObject.SetActive(true);

				_tiles.Add(tile);

				tile.LocalRotationY = rotY;

				// The footprint is TileCount cells counted from GetTileStartPosition; a 2x2 tile
				// starting at (3,5) covers (3,5), (4,5), (3,6) and (4,6). Overlapping tiles are
				// all removed before any cell is written, because RemoveTile nulls its whole
				// footprint and would otherwise wipe cells the new tile had already claimed.
				Vector2Int tileCount = tile.TileCount;
				Vector2Int startTilePosition = tile.GetTileStartPosition();
				for (int tileY = 0; tileY < tileCount.y; ++tileY)
				{
					for (int tileX = 0; tileX < tileCount.x; ++tileX)
					{
						DcFieldTile other = GetTile(startTilePosition.x + tileX, startTilePosition.y + tileY);
						// The new tile is not yet in the grid, but the check keeps it from
						// removing itself if it ever were.
						if (null != other && other != tile) RemoveTile(other);
					}
				}
				for (int tileY = 0; tileY < tileCount.y; ++tileY)
				{
					for (int tileX = 0; tileX < tileCount.x; ++tileX)
					{
						SetTile(startTilePosition.x + tileX, startTilePosition.y + tileY, tile);
					}
				}
			}

			return tile;
		}

		public bool RemoveTile(Vector3 worldPosition)
        {
            return RemoveTile(GetTile(worldPosition));
        }

        /// <summary>
        /// Clears each footprint cell through SetTile so that neighbours refresh, then destroys the
        /// object. The result only says whether _tiles held the tile.
        /// </summary>
        public bool RemoveTile(DcFieldTile tile)
        {
            if (null == tile) return false;

            Vector2Int tileCount = tile.TileCount;
            Vector2Int startTilePosition = tile.GetTileStartPosition();
            for (int tileY = 0; tileY < tileCount.y; ++tileY)
            {
                for (int tileX = 0; tileX < tileCount.x; ++tileX)
                {
                    SetTile(startTilePosition.x + tileX, startTilePosition.y + tileY, null);
                }
            }


            Destroy(tile.gameObject);
            return _tiles.Remove(tile);
        }

        /// <summary>
        /// Cells outside the map count as empty because GetTile returns null there. A zero or
        /// negative tileCount gives true.
        /// </summary>
        public bool IsEmptyTileGrid(Vector2Int tileStartPosition, Vector2Int tileCount)
        {
            for (int tileY = 0; tileY < tileCount.y; ++tileY)
            {
                for (int tileX = 0; tileX < tileCount.x; ++tileX)
                {
                    if (null != GetTile(tileStartPosition.x + tileX, tileStartPosition.y + tileY))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public bool IsEmptyTileGrid(Vector2Int tileStartPosition)
        {
            return IsEmptyTileGrid(tileStartPosition, Vector2Int.one);
        }

        public bool CanAddTile(DcFieldTile tile)
        {
            return IsEmptyTileGrid(tile.GetTileStartPosition(), tile.TileCount);
        }

        public void Clear()
        {
            foreach (DcFieldTile tile in _tiles)
            {
                Destroy(tile.gameObject);
            }

            _tiles.Clear();
            // The null check covers Clear running before Initialize has created the grid.
            if (null != _tileGrids) Array.Clear(_tileGrids, 0, _tileGrids.Length);

        }
    }
}
