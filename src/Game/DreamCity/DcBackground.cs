/*
 * Holds the background's tile grid. Start builds one DcFieldTileLayer child for each layer slot,
 * sized to TileCount, and a root object for plan tile groups. Plan tile groups go through two
 * stages. NewPlanTileGroup makes a single current group, and ConfirmCurrentPlanTileGroup then
 * either keeps it in the confirmed list or destroys it; only confirmed groups are seen by the Find
 * methods. The Pick methods turn a screen position into a hit point, tile or plan tile by
 * raycasting through UnityCamera. Start must run before layers or groups are used, because the
 * layer array and the group root are filled there.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Zensator.Game.DreamCity
{
    using UnityEngine;

    /// <summary>
    /// 배경 구조 : 타일맵 
    /// DcBackground - DcFieldTileLayer<X4> - DcFieldTile<nXnXnXn>
    /// DcFieldTile.Setting.TileCount 
    /// </summary>
    public class DcBackground : DcBaseObject
    {
        #region [Setting] TileMapSetting

        [Serializable]
        public class NTileMapSetting
        {
            /// <summary>
            /// Grid size in tiles. Start passes it to every layer, so editing it later does not
            /// resize layers that already exist.
            /// </summary>
            public Vector2Int TileCount = new Vector2Int(100, 100);
        }
        public NTileMapSetting TileMapSetting = new NTileMapSetting();
        #endregion


        #region Accessors
        public Vector2Int TileCount => TileMapSetting.TileCount;
        public int TileCountX => TileCount.x;
        public int TileCountY => TileCount.y;

        public bool IsValidTile(int tileX, int tileY)
        {
            // Tile coordinates start at zero and the upper limits are exclusive. With the default
            // 100 by 100 grid, (99, 0) is valid and (100, 0) is not.
            return tileX >= 0 && tileY >= 0 && tileX < TileCountX && tileY < TileCountY;
        }

        public bool IsValidTile(Vector2Int tilePosition)
        {
            return IsValidTile(tilePosition.x, tilePosition.y);
        }


        public bool IsValidWorldPosition(Vector3 worldPosition)
        {
            // The world position is first converted to tile coordinates, so any point inside a
            // cell is judged by that cell.
            var tilePos = DcBase.ToTilePosition(worldPosition);
            return IsValidTile(tilePos);
        }
        #endregion

        #region Reference : TileFieldLayers / DcPlanTileGroup
        /// <summary>
        /// One slot per layer, indexed by the layer's enum value; the slots stay null until Start
        /// runs.
        /// </summary>
        protected DcFieldTileLayer[] _fieldTileLayers = new DcFieldTileLayer[4];

        /// <summary>
        /// Holds confirmed groups only. The group being edited is kept in _currentPlanTileGroup and
        /// joins this list when it is confirmed.
        /// </summary>
        private List<DcPlanTileGroup> _planTileGroups = new List<DcPlanTileGroup>();
        private DcPlanTileGroup _currentPlanTileGroup;

        private Transform _planTileRoot;
        #endregion

        #region Accessors

        public DcPlanTileGroup CurrentPlanTileGroup { get => _currentPlanTileGroup; }

        #endregion



        #region Methods
        public void Start()
        {
            makeFieldTileLayers();
            // Created after the layers. NewPlanTileGroup parents new groups here, so it must not
            // be called before Start.
            _planTileRoot = JUtil.CreateGameObject("PlanTileRoot", transform).transform;
        }


        #region TileFieldLayers
        void makeFieldTileLayers()
        {
            Action<eTileLayer> make = layer =>
            {
                var obj = new GameObject(layer.ToString());
                obj.transform.parent = transform;
                var l = obj.AddComponent<DcFieldTileLayer>();
                l.InitServerData(ServerGameRoom);
                l.Initialize(layer, TileCount);
                _fieldTileLayers[(int)layer] = l;
            };

            // The loop index is cast to eTileLayer, so the slots are filled in order for the enum
            // values 0 to 3.
            for (int i = 0; i < _fieldTileLayers.Length; ++i)
            {
                make((eTileLayer)i);
            }

        }


        public DcFieldTileLayer GetFieldTileLayer(eTileLayer layer)
        {
            // A layer value outside 0 to 3 throws an index exception, and before Start the result
            // is null.
            return _fieldTileLayers[(int)layer];
        }
        #endregion

        #region PlanTileGroup

        public DcPlanTileGroup NewPlanTileGroup(DcNetData_PlanTileGroup netPlanTileGroup)
        {
            // Any group still being edited is settled first, without sending to the server, so
            // there is never more than one current group.
            ConfirmCurrentPlanTileGroup(false);

            var go = JUtil.CreateGameObject("PlanTileGroup", _planTileRoot);
            _currentPlanTileGroup = go.AddComponent<DcPlanTileGroup>();
            _currentPlanTileGroup.InitServerData(ServerGameRoom);

            // The new group is not added to _planTileGroups here, so FindPlanTileGroup cannot see
            // it until it is confirmed.
            _currentPlanTileGroup.Initialize(netPlanTileGroup);
            return _currentPlanTileGroup;
        }

        public DcPlanTileGroup FindPlanTileGroup(long planTileGroupId)
        {
            // Searches confirmed groups in insertion order and returns null when no id matches.
            return _planTileGroups.FirstOrDefault(ptg => ptg.PlanTileGroupId == planTileGroupId);
        }

        public void ClearCurrentPlanTileGroup()
        {
            if (null == _currentPlanTileGroup) { return; }
            _currentPlanTileGroup.ClearPlanTiles();
            // The confirmed list is left alone, since the current group only joins it on
            // confirmation.
            _currentPlanTileGroup.Destroy();
            _currentPlanTileGroup = null;
        }

        public void RemovePlaneTileGroup(long planTileGroupId)
        {
            var planTile = FindPlanTileGroup(planTileGroupId);
            if (null != planTile)
            {
                // The current reference is cleared first so it never points at a destroyed group.
                if (_currentPlanTileGroup == planTile) { _currentPlanTileGroup = null; }
                _planTileGroups.Remove(planTile);
                planTile.Destroy();
            }
        }

        public void ConfirmCurrentPlanTileGroup(bool netSend)
        {
            if (null == _currentPlanTileGroup) { return; }

            // The group is kept only when IsAllEmpty is true: its tile assets are assigned and it
            // joins the confirmed list. Otherwise its plan tiles are cleared and the object is
            // destroyed.
            if (_currentPlanTileGroup.IsAllEmpty)
            {
                _currentPlanTileGroup.AssignTileAsset(); //타일스왑
                _planTileGroups.Add(_currentPlanTileGroup);

                // On a network client with netSend set, the group's net data is sent and its local
                // plan tiles are cleared, while the group object stays in the list.
                if (JEngineBase.IsNetClient && netSend)
                {
                    //클라이언트 일사양행 컨펌
                    DcNetClient.MakePlanTileGroup(_currentPlanTileGroup.NetData);
                    _currentPlanTileGroup.ClearPlanTiles();
                }
            }
            else
            {
                _currentPlanTileGroup.ClearPlanTiles();
                _currentPlanTileGroup.Destroy();
            }

            // The current slot is emptied in both branches, so a second call does nothing.
            _currentPlanTileGroup = null;
        }

        public void ConstructAllPlanTiles()
        {
            // The pending group is settled first, so it is constructed as well if it is kept.
            ConfirmCurrentPlanTileGroup(false);
            _planTileGroups.ForEach(pt => pt.ConstructAllTiles());
        }

        #endregion


        #region Pick
        public bool PickPosition(Vector3 scnPos, out Vector3 position)
        {
            // On a miss the out value is Vector3.zero, so callers must check the return value
            // rather than the position.
            if (JUtil.RaycastScreen(UnityCamera, scnPos, out var hit, string.Empty))
            {
                position = hit.point;
                return true;
            }

            position = Vector3.zero;
            return false;
        }

        public DcFieldTile PickTile(Vector3 scnPos, eTileLayer tileLayer)
        {
            // GetComponentInParent also accepts a hit on a child collider of a tile. The first hit
            // in the returned order that has the requested layer wins.
            var hitList = JUtil.RaycastAllScreen(UnityCamera, scnPos, string.Empty);
            foreach (var h in hitList)
            {
                var tile = h.transform.GetComponentInParent<DcFieldTile>();
                if (null != tile && tile.TileLayer == tileLayer) { return tile; }
            }
            return null;
        }

        public DcPlanTileGroup PickPlanTileGroup(Vector3 scnPos, eTileLayer tileLayer)
        {
            var hitList = JUtil.RaycastAllScreen(UnityCamera, scnPos, string.Empty);
            foreach (var h in hitList)
            {
                var tile = h.transform.GetComponentInParent<DcPlanTile>();
                // Returns the group that owns the hit plan tile, not the tile itself.
                if (null != tile && tile.TileLayer == tileLayer) { return tile.Group; }
            }
            return null;
        }

        public DcPlanTile PickPlanTile(Vector3 scnPos, eTileLayer tileLayer)
        {
            var hitList = JUtil.RaycastAllScreen(UnityCamera, scnPos, string.Empty);
            foreach (var h in hitList)
            {
                var tile = h.transform.GetComponentInParent<DcPlanTile>();
                if (null != tile && tile.TileLayer == tileLayer) { return tile; }
            }
            return null;
        }

        public DcPlanTile PickPlanTile(Vector3 scnPos)
        {
            var hitList = JUtil.RaycastAllScreen(UnityCamera, scnPos, string.Empty);
            foreach (var h in hitList)
            {
                var tile = h.transform.GetComponentInParent<DcPlanTile>();
                // Ignores layers and returns the first plan tile hit.
                if (null != tile) { return tile; }
            }
            return null;
        }

        public DcPlanTile FindPlanTile(eTileLayer tileLayer, Vector2Int tilePos)
        {
            // Groups are scanned in list order and filtered by layer. The first group with a plan
            // tile at tilePos supplies the result, or null if none has one.
            return _planTileGroups.Where(ptg => ptg.TileLayer == tileLayer).Select(ptg => ptg.FindPlanTile(tilePos)).FirstOrDefault(pt => pt != null);
        }

        public DcPlanTile FindPlanTile(eTileLayer tileLayer, Vector3 worldPos)
        {
            return FindPlanTile(tileLayer, DcBase.ToTilePosition(worldPos));
        }

        #endregion
        #endregion // ~Methods
    }
}
