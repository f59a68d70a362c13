/*
 * Keeps a 3D grid of field tiles for one tile layer, where a tile covering several cells is
 * referenced from each cell it spans, alongside a set holding each placed tile once. Coordinate
 * validity is delegated to Background, and world positions are turned into tile coordinates with
 * DeBase.ToTilePosition before lookup. AddTile and RemoveTile stamp or clear a tile's footprint
 * through SetTile and also keep the set in step, while Clear destroys every tracked tile.
 * ApplyRuleTile passes this layer to the tile's rule set as the map that rules query, then swaps
 * in the model of the first matching rule. Initialize must run before any lookup, because it
 * allocates the grid.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeFieldTileLayer : DeBaseObject, ITileMap<DeFieldTile>
    {
        protected eTileLayer                    _tileLayer;
        /// <summary>
        /// Indexed [x, y, z]; a tile whose TileCount spans several x/z cells is stored in every one
        /// of them, so the same reference can appear many times.
        /// </summary>
        protected DeFieldTile[,,]               _tileGrids;
        protected Vector3Int                    _tileCount;
        /// <summary>
        /// Each placed tile appears here once, however many grid cells it covers; Clear and
        /// RemoveTile work from this set rather than from the grid.
        /// </summary>
        protected HashSet<DeFieldTile>          _tiles = new HashSet<DeFieldTile>();

        public eTileLayer                       TileLayer       { get { return _tileLayer; } }
        public Vector3Int                       TileCount       { get { return _tileCount; } }
        public int                              TileCountX      { get { return _tileCount.x; } }
        public int                              TileCountY      { get { return _tileCount.y; } }
        public int                              TileCountZ      { get { return _tileCount.z; } }

        public DeFieldTile[,,]                  TileGrids       { get { return _tileGrids; } }

        /// <summary>
        /// The tileCount argument is stored but then replaced inside initTileMap by
        /// Background.TileCount, so the grid size always follows Background.
        /// </summary>
        public void                             Initialize          ( eTileLayer tileLayer, Vector3Int tileCount )
        {
            this._tileLayer     = tileLayer;
            this._tileCount     = tileCount;

            initTileMap();
        }

        private void                            initTileMap         ()
        {
            this._tileCount = Background.TileCount;
            // Allocating a new array drops every reference held by an earlier grid, so calling
            // Initialize again starts with an empty map.
            this._tileGrids = new DeFieldTile[_tileCount.x, _tileCount.y, _tileCount.z];
        }

        public bool                             IsValidTile         ( int tileX, int tileY, int tileZ )
        {
            // GetTile and SetTile index _tileGrids right after this check, so they rely on
            // Background accepting only coordinates inside the grid that was sized from
            // Background.TileCount.
            return Background.IsValidTile( tileX, tileY, tileZ );
        }
        public bool                             IsValidTile         ( Vector3Int tilePosition ) { return IsValidTile( tilePosition.x, tilePosition.y, tilePosition.z ); }

        public bool                             IsValidWorldPosition( Vector3 worldPosition )
        {
            return Background.IsValidWorldPosition( worldPosition );
        }

        public DeFieldTile                      GetTile             ( int tileX, int tileY, int tileZ )
        {
            if( !IsValidTile( tileX, tileY, tileZ ) )
                return null;

            return _tileGrids[tileX, tileY, tileZ];
        }
        public DeFieldTile                      GetTile             ( Vector3Int tilePosition )                 { return GetTile( tilePosition.x, tilePosition.y, tilePosition.z ); }
        public DeFieldTile                      GetTile             ( Vector3 worldPosition )                   { return GetTile( DeBase.ToTilePosition( worldPosition ) ); }

        /// <summary>
        /// Returns 0 both for invalid coordinates and for empty cells, so callers cannot tell those
        /// cases apart from a tile whose Floor is 0.
        /// </summary>
        public int                              GetTileFloor        ( int tileX, int tileY, int tileZ ) { var tile = GetTile( tileX, tileY, tileZ ); return ( tile != null ) ? tile.Floor : 0; }
        public int                              GetTileFloor        ( Vector3Int tilePosition ) { return GetTileFloor( tilePosition.x, tilePosition.y, tilePosition.z ); }
        public int                              GetTileFloor        ( Vector3 worldPosition )   { return GetTileFloor( DeBase.ToTilePosition( worldPosition ) ); }

        public bool                             IsEmptyTile         ( int tileX, int tileY, int tileZ )
        {
            var fieldTile = GetTile( tileX, tileY, tileZ );
            // A cell counts as empty when it holds no tile or when the tile's Floor is below the
            // queried height; for example, a tile with Floor 1 queried at tileY 2 is reported
            // empty.
            if( fieldTile == null || ( fieldTile.Floor < tileY ) )
                return true;

            return false;
        }
        public bool                             IsEmptyTile         ( Vector3Int tilePos )   { return IsEmptyTile( tilePos.x, tilePos.y, tilePos.z ); }

        public bool                             AddTile             ( DeFieldTile fieldTile, Vector3Int tilePosition, float rotY = 0f )
        {
            if( null == fieldTile || !IsValidTile( tilePosition ) )
                return false;

            // Only the anchor cell is checked; the other cells of the footprint are overwritten
            // below whatever they held.
            DeFieldTile removeTile = GetTile( tilePosition );
            if( null == removeTile )
            {
                // The cell is free, so the incoming tile becomes the placed tile, is activated and
                // starts being tracked.
                removeTile = fieldTile;
                removeTile.gameObject.SetActive( true );
                _tiles.Add( removeTile );
            }
            else
            {
                // The anchor cell is already taken, so the incoming object is destroyed and the
                // existing tile is re-rotated and re-stamped instead; the call still returns true.
                Destroy( fieldTile.gameObject );
            }

            removeTile.LocalRotationY = rotY;


            // Stamps the tile across its x-by-z footprint at a single height; for example,
            // TileCount (2,1,2) placed at (3,0,4) fills (3,0,4), (4,0,4), (3,0,5) and (4,0,5). The
            // y extent is not looped, and cells outside the map are skipped by SetTile.
            var tileCount = removeTile.TileCount;
            for( int z = 0; z < tileCount.z; z++ )
                for( int x = 0; x < tileCount.x; x++ )
                    SetTile( tilePosition.x + x, tilePosition.y, tilePosition.z + z, removeTile );

            return true;
        }

        public bool                             RemoveTile          ( Vector3 worldPosition )
        {
            var fieldTile = GetTile( worldPosition );
            return RemoveTile( fieldTile );
        }

        public bool                             RemoveTile          ( DeFieldTile tile )
        {
            if( null == tile )
                return false;

            var tileCount = tile.TileCount;
            // The footprint is cleared from the tile's own start position rather than from the
            // queried cell, so removing by any covered world position clears the whole footprint.
            var tileStartPosition = tile.GetTileStartPosition();
            for( int z = 0; z < tileCount.z; ++z )
                for( int x = 0; x < tileCount.x; ++x )
                    SetTile( tileStartPosition.x + x, tileStartPosition.y, tileStartPosition.z + z, null );

            Destroy( tile.gameObject );

            // The grid is cleared and the object destroyed before this, so a tile missing from the
            // set is still removed from the map even though false is returned.
            return _tiles.Remove( tile );
        }

        public void                             Clear               ()
        {
            // Only the tracked set is emptied here; _tileGrids entries are left as they are.
            foreach( var tile in _tiles )
                Destroy( tile.gameObject );

            _tiles.Clear();
        }

        public void                             ApplyRuleTile       ( DeFieldTile tile, bool changeModel )
        {
            if( tile == null || tile.RuleTile == null )
                return;

            var ruleTile    = tile.RuleTile;

            bool isMatch    = false;
            var startTilePosition = tile.GetTileStartPosition();
            var outputOffset = Vector3.zero;
            var outputRotation  = Quaternion.Euler( 0, 0, 0);
            var outputScale     = Vector3.one;

            GameObject outputModel = null;

            // Rules are tried in list order and the first match wins; RuleMatches fills the
            // offset, rotation and scale by ref for the chosen rule.
            foreach( var rule in ruleTile.m_TilingRules )
            {
                var outputCount = rule.Outputs.Length;
                if( ruleTile.RuleMatches( rule, startTilePosition, this, ref outputOffset, ref outputRotation, ref outputScale ) )
                {
                    isMatch = true;

                    // Keeps the tile's chosen variant when the rule has enough outputs, otherwise
                    // falls back to the first; for example, index 3 against a rule with 2 outputs
                    // becomes 0.
                    if( outputCount <= tile.RuleTileModelIndex )
                        tile.RuleTileModelIndex = 0;

                    outputModel                 = rule.Outputs[ tile.RuleTileModelIndex ];
                    tile.RuleTileModelCount     = outputCount;
                    tile.AppliedRuleTileGuid    = rule.RuleTileGuid;

                    break;
                }
            }

            // With no matching rule the tile uses BaseModel as a single variant, and
            // AppliedRuleTileGuid keeps whatever value it had before.
            if( !isMatch )
            {
                outputModel                 = ruleTile.BaseModel;
                tile.RuleTileModelIndex     = 0;
                tile.RuleTileModelCount     = 1;
            }

            if( null != outputModel )
            {
                // A fresh instance is created on every call and handed to the tile, so each
                // application replaces the displayed model with a new object.
                var model = GameObject.Instantiate( outputModel );
                tile.ChangeModel( model, outputOffset, outputRotation, outputScale );
            }
        }

        public void                             SetTile             ( int tileX, int tileY, int tileZ, DeFieldTile tile )
        {
            // Coordinates outside the map are ignored without error, which lets footprint loops
            // run past the edge of the map.
            if( !IsValidTile( tileX, tileY, tileZ ) )
                return;

            _tileGrids[tileX, tileY, tileZ] = tile;
        }
    }
}
