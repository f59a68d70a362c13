/*
 * Manages one planned group of tiles described by net data. Whenever a start and end tile are set,
 * it rebuilds DcPlanTile markers as either an L-shaped line or a filled rectangle, each marked
 * Empty or Invalid against the matching field tile layer. AssignTileAsset then fills the markers
 * with tile assets, multi-cell ones first within a budget. ConstructAllTiles places those assets
 * on the field layer and discards the markers. Start, end and id are read from and written to
 * _netdata itself, and the Staff methods spawn simulation characters bound to the group.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
namespace Zensator.Game.DreamCity
{
    /// <summary>
    /// tile group data
    /// </summary>
    public class DcPlanTileGroup : DcBaseObject
    {
        public enum eConstructState
        {
            Plan,
            Constructing,
            Complete,
        }

        protected DcNetData_PlanTileGroup _netdata;
		public DcNetData_PlanTileGroup NetData { get { return _netdata; } }

        /// <summary>
        /// _planTiles are the committed markers. _previewTiles hold objects made by
        /// AddPlanTile_ByAsset when up is false. ClearPlanTiles destroys both kinds.
        /// </summary>
        List<DcPlanTile> _planTiles = new List<DcPlanTile>();
        List<GameObject> _previewTiles = new List<GameObject>();

        protected ePlanTileDrawingMethod _drawingMethod;
        protected bool _checkValidTile;
        protected DcFieldRuleTile _ruleTile;

        public eTileLayer TileLayer { get { return _netdata.TileLayer; } }
        public eTileAreaType TileAreaType { get { return _netdata.TileAreaType; } }

        public Vector2Int StartTilePosition { get { return _netdata.StartTilePosition; } }
        public Vector2Int EndTilePosition { get { return _netdata.EndTilePosition; } }
        public long PlanTileGroupId { get { return _netdata.PlanTileGroupID; } set { _netdata.PlanTileGroupID = value; } }

        public bool IsAllEmpty
        {
            get
            {
                // All would return true on an empty list, so a group with no markers is reported
                // as not all empty.
                if(_planTiles.Count > 0)
                    return _planTiles.All(p => p.State == ePlanTileState.Empty);
                return false;
            }
        }

        public string TileType
        {
            get
            {
                if (RuleTile == null) return "";
                return RuleTile.TileType;
            }
        }

        public ePlanTileDrawingMethod DrawingMethod { get { return _drawingMethod; } }
        /// <summary>
        /// Resolved from Background by the current layer on every access.
        /// </summary>
        public DcFieldTileLayer FieldTileLayer { get { return Background.GetFieldTileLayer(TileLayer); } }
        public DcFieldRuleTile RuleTile { get { return _ruleTile; } }

        public float Budget { get => _netdata.Budget; set => _netdata.Budget = value; }

        float _constructionProgress;
        public float ConstructionProgress { get => _constructionProgress; set => _constructionProgress = value; }

        DcPlanTileGroupHud _hud;
        Transform _hudTarget;

        public void Initialize(DcNetData_PlanTileGroup netdata)
        {
            _netdata = netdata;

            // Only Area-layer groups reject cells that are already occupied on the field layer.
            _checkValidTile = (TileLayer == eTileLayer.Area);

            if (!netdata.TileType.IsEmpty())
                _ruleTile = AssetManager.FindRuleTile(netdata.TileType);

            // Roads and any non-Area layer are drawn as lines. Other Area types are drawn as
            // filled regions.
            _drawingMethod = ((TileLayer != eTileLayer.Area) || (TileAreaType == eTileAreaType.Road)) ?
                            ePlanTileDrawingMethod.LineTo : ePlanTileDrawingMethod.Region;
        }

        public void OnDestroy()
        {
            if (_hud != null)
                Destroy(_hud.gameObject);
        }

        /// <summary>
        /// move positions
        /// </summary>
        public void AddPlanTile(Vector2Int tilePos)
        {
            // Repeating the current end returns early, so the markers are not rebuilt. The first
            // point given while no markers exist also becomes the start.
            if (EndTilePosition == tilePos) return;
            if (_planTiles.Count == 0) _netdata.StartTilePosition = tilePos;
            _netdata.EndTilePosition = tilePos;

            // All markers are rebuilt from scratch on every new end point.
            ClearPlanTiles();

            int sx = Mathf.Min(StartTilePosition.x, EndTilePosition.x);
            int ex = Mathf.Max(StartTilePosition.x, EndTilePosition.x);
            int sy = Mathf.Min(StartTilePosition.y, EndTilePosition.y);
            int ey = Mathf.Max(StartTilePosition.y, EndTilePosition.y);

            // LineTo draws an L: along the start row from the start x up to, but not including,
            // the end x, then along the end column from the start y through the end y. The ey +=
            // stepy step makes that end inclusive. Start (2,1) and end (5,3) give (2,1), (3,1),
            // (4,1), then (5,1), (5,2), (5,3). A start equal to the end gives the single cell.
            if (DrawingMethod == ePlanTileDrawingMethod.LineTo)
            {
                sx = StartTilePosition.x;
                sy = StartTilePosition.y;

                ex = EndTilePosition.x;
                ey = EndTilePosition.y;

                int stepx = (sx <= ex) ? 1 : -1;
                int stepy = (sy <= ey) ? 1 : -1;

                ey += stepy;

                for (var x = sx; x != ex; x += stepx)
                {
                    InstantiatePlanTile(x, sy);
                }

                for (var y = sy; y != ey; y += stepy)
                {
                    InstantiatePlanTile(ex, y);
                }
            }
            else if (DrawingMethod == ePlanTileDrawingMethod.Region)
            {
                // Region fills the inclusive bounding rectangle; (2,1) to (5,3) gives 4 by 3 = 12
                // markers.
                for (var y = sy; y <= ey; y++)
                {
                    for (var x = sx; x <= ex; x++)
                    {
                        InstantiatePlanTile(x, y);
                    }
                }
            }
        }


        /// <summary>
        /// Works like AddPlanTile, but the end is offset by size on both axes from tilepos.
        /// </summary>
        public void AddPlanTile_ByAsset(Vector2Int tilepos, int size, bool up)
        {
            if (EndTilePosition == tilepos) return;
            if (_planTiles.Count == 0)
                _netdata.StartTilePosition = tilepos;

            // Only the end changes here. The start stays as it was set by the first call made with
            // no markers.
            _netdata.EndTilePosition.x = tilepos.x + size;
            _netdata.EndTilePosition.y = tilepos.y + size;

            ClearPlanTiles();

            int ex = Mathf.Max(StartTilePosition.x, EndTilePosition.x);
            int sy = Mathf.Min(StartTilePosition.y, EndTilePosition.y);
            int ey = Mathf.Max(StartTilePosition.y, EndTilePosition.y);

            if (DrawingMethod == ePlanTileDrawingMethod.LineTo)
            {
                int sx = StartTilePosition.x;
                sy = StartTilePosition.y;

                ex = EndTilePosition.x;
                ey = EndTilePosition.y;

                int stepx = (sx <= ex) ? 1 : -1;
                int stepy = (sy <= ey) ? 1 : -1;

                ey += stepy;

                for (var x = sx; x != ex; x += stepx)
                {
                    InstantiatePlanTile(x, sy);
                }

                for (var y = sy; y != ey; y += stepy)
                {
                    InstantiatePlanTile(ex, y);
                }
            }
            else if (DrawingMethod == ePlanTileDrawingMethod.Region)
            {
                // Region here ignores the start. It covers EndTilePosition through EndTilePosition
                // + size inclusive on each axis, which is (size+1) squared cells. Tilepos (4,4)
                // with size 2 gives end (6,6) and cells 6..8 by 6..8.
                int sx = EndTilePosition.x + size;
                int maxY = EndTilePosition.y + size;
                for (var y = EndTilePosition.y; y <= maxY; y++)
                {
                    for (var x = EndTilePosition.x; x <= sx; x++)
                    {
                        // Tiles are always instantiated; only with up true are they kept as plan
                        // tiles, otherwise as preview tiles.
                        InstantiatePlanTile_MouseUp(x, y, up);
                    }
                }
            }
        }
        public void RecreatePlanTiles()
        {
            ClearPlanTiles();

            // The end is zeroed so the first AddPlanTile is not skipped by its equal-end check.
            // That call, with no markers left, sets both start and end to the start, and the
            // second call rebuilds the full shape to the saved end.
            var tilePos = EndTilePosition;
            _netdata.EndTilePosition = Vector2Int.zero;
            AddPlanTile(StartTilePosition);
            AddPlanTile(tilePos);
        }

        public void InstantiatePlanTile(int tx, int ty)
        {

            Vector2Int pos = new Vector2Int(tx, ty);

            DcFieldTile curTile = FieldTileLayer.GetTile(pos);

            // A cell is valid when the field layer has nothing there, or when this layer does not
            // check validity. It is also valid when the existing field tile uses this group's rule
            // tile, so drawing over the same kind is allowed.
            bool tileCheck = (curTile == null || !_checkValidTile);
            if (this.RuleTile != null)
            {
                if (curTile != null && curTile.RuleTile == this.RuleTile)
                {
                    tileCheck = true;
                }
            }

            // The marker model reflects validity, and the marker's state does the same: Empty for
            // a valid cell, Invalid otherwise.
            GameObject planTileModel = AssetManager.GetPlanTile(TileLayer, TileAreaType, tileCheck);
            GameObject go = Instantiate(planTileModel, DcBase.ToWorldPosition(pos), Quaternion.identity, transform);
            DcPlanTile planTile = go.GetOrAddComponent<DcPlanTile>();
            go.SetActive(true);

            planTile.InitServerData(ServerGameRoom);
            planTile.Group = this;
            planTile.State = tileCheck ? ePlanTileState.Empty : ePlanTileState.Invalid;

            _planTiles.Add(planTile);
        }

        /// <summary>
        /// Creates markers the same way as InstantiatePlanTile. The up flag only decides which list
        /// keeps the marker.
        /// </summary>
        public void InstantiatePlanTile_MouseUp(int tx, int ty, bool up)
        {

            Vector2Int pos = new Vector2Int(tx, ty);

            DcFieldTile curTile = FieldTileLayer.GetTile(pos);

            bool tileCheck = (curTile == null || !_checkValidTile);
            if (this.RuleTile != null)
            {
                if (curTile != null && curTile.RuleTile == this.RuleTile)
                {
                    tileCheck = true;
                }
            }

            GameObject planTileModel = AssetManager.GetPlanTile(TileLayer, TileAreaType, tileCheck);
            GameObject go = Instantiate(planTileModel, DcBase.ToWorldPosition(pos), Quaternion.identity, transform);
            DcPlanTile planTile = go.GetOrAddComponent<DcPlanTile>();
            go.SetActive(true);

            planTile.InitServerData(ServerGameRoom);
            planTile.Group = this;
            planTile.State = tileCheck ? ePlanTileState.Empty : ePlanTileState.Invalid;

            if (up == true)
            {
                _planTiles.Add(planTile);
            }
            else
            {
                _previewTiles.Add(go);
            }
           
        }

        /// <summary>
        /// release positions
        /// </summary>
        public void ClearPlanTiles()
        {
            foreach (DcPlanTile planTile in _planTiles)
            {
                Destroy(planTile.gameObject);
            }
            _planTiles.Clear();
            // A destroyed Unity object compares equal to null, so preview entries are checked
            // before Destroy.
            foreach (GameObject previewTile in _previewTiles)
            {
                if (previewTile != null) Destroy(previewTile);
            }
            _previewTiles.Clear();

        }


        public void RemovePlanTile(DcPlanTile planTile, bool removeAllGroup)
        {
            if (null == planTile) return;

            if (removeAllGroup == true)
            {
                // This selects every marker whose MainBuildingTile is planTile, which is the whole
                // footprint that AssignTileAsset tied to it. planTile itself is removed only if it
                // is its own main. The ToArray copy lets _planTiles change while the loop runs.
                DcPlanTile[] planTiles = _planTiles.Where(pt => pt.MainBuildingTile == planTile).ToArray();
                foreach (DcPlanTile pt in planTiles)
                {
                    Destroy(pt.gameObject);
                    _planTiles.Remove(pt);
                }

                return;
            }
            else
            {
                Destroy(planTile.gameObject);
                _planTiles.Remove(planTile);
            }
        }

        public DcPlanTile FindPlanTile(Vector2Int tilePos)
        {
            // Linear search that returns null when no marker sits at tilePos.
            return _planTiles.FirstOrDefault(pt => pt.TilePosition == tilePos);
        }

        public bool IsVilidPlanTile(DcPlanTile planTile)
        {
            return _planTiles.Exists(p => p == planTile);
        }

        public DcPlanTile FindNearestPlanTile(Vector3 worldPos)
        {
            // Distance is measured on the XZ plane only, so height differences do not affect which
            // marker is nearest.
            return _planTiles.MinBy(pt => JUtil.DistanceXZ(pt.Position, worldPos));
        }

        /// <summary>
        /// tile asset assignment
        /// </summary>
        public void AssignTileAsset()
        {

            #region giant tile
            // The budget is local to each call. Every multi-cell placement deducts its
            // BuildingCost, and picks costing more than what is left are skipped. With a cost of
            // 80, two placements fit (200, 120, 40) and later picks of that asset fail.
            float budget = 200;
            // Size buckets are walked in reverse of AssetManager's order. Each bucket gets up to
            // 30 random picks, limited to assets of this group's layer and area type.
            foreach (KeyValuePair<int, List<DcFieldTile>> x in AssetManager.SizeSortedTileAssets.Reverse())
            {
                int areaSize = x.Key;
                DcFieldTile[] giantTiles = x.Value.Where(rt => rt.TileLayer == TileLayer && rt.AreaType == TileAreaType).ToArray();
                if (giantTiles.Length == 0) continue;

                int giantTryCount = 30;
                for (int i = 0; i < giantTryCount; i++)
                {
                    DcFieldTile giantTile = giantTiles.Random();
                    if (null == giantTile) continue;
                    if (budget < giantTile.BuildingCost) continue;

                    DcPlanTile mainPlanTile = FindBuildablePlanTile(giantTile);
                    if (null == mainPlanTile) continue;

                    Vector2Int tileCount = giantTile.TileCount;
                    for (int h = 0; h < tileCount.y; h++)
                    {
                        for (int w = 0; w < tileCount.x; w++)
                        {
                            // This is never null here, because IsBuildableTileAsset found an Empty
                            // marker at every cell of this footprint.
                            DcPlanTile curPlanTile = FindPlanTile(mainPlanTile.TilePosition + new Vector2Int(w, h));
                            // Marking the cells TileAssiged removes them from IsTileBuildable, so
                            // later footprints cannot overlap them. All covered cells point to the
                            // anchor marker as their main tile.
                            curPlanTile.State = ePlanTileState.TileAssiged;
                            curPlanTile.AssigendTileAsset = giantTile;
                            curPlanTile.MainBuildingTile = mainPlanTile;
                        }
                    }

                    budget -= giantTile.BuildingCost;
                }
            }
            #endregion

            #region common
            // Each marker still without an asset, Invalid ones included, gets a random single-cell
            // asset and becomes its own main building tile.
            foreach (DcPlanTile planTile in _planTiles)
            {
                if (planTile.AssigendTileAsset != null) continue;

                planTile.AssigendTileAsset = AssetManager.FindRandomTileAsset(TileLayer, TileAreaType, 1);
                planTile.MainBuildingTile = planTile;
            }
            #endregion
        }
        /// <summary>
        /// Tries up to 30 random cells of the bounding box as the footprint anchor and returns the
        /// marker there, or null if every try fails. For LineTo groups the box also contains cells
        /// with no marker, and those tries simply fail.
        /// </summary>
        public DcPlanTile FindBuildablePlanTile(DcFieldTile tileAsset)
        {
            int tryCount = 30;
            for (int i = 0; i < tryCount; i++)
            {
                Vector2Int tilePos = RandomTilePosition();
                if (IsBuildableTileAsset(tileAsset, tilePos))
                {
                    return FindPlanTile(tilePos);
                }
            }

            return null;
        }

        public bool IsBuildableTileAsset(DcFieldTile tileAsset, Vector2Int tilePos)
        {
            Vector2Int tileCount = tileAsset.TileCount;

            for (int h = 0; h < tileCount.y; h++)
            {
                for (int w = 0; w < tileCount.x; w++)
                {
                    if (!IsTileBuildable(tilePos + new Vector2Int(w, h))) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Only existing markers in the Empty state are buildable. Missing cells and Invalid or
        /// assigned markers are not.
        /// </summary>
        public bool IsTileBuildable(Vector2Int tilePos)
        {
            DcPlanTile planTile = FindPlanTile(tilePos);
            return (planTile != null && planTile.State == ePlanTileState.Empty);
        }

        public Vector2Int RandomTilePosition()
        {
            // Picks from the bounding box of start and end, regardless of drawing method.
            int sx = Mathf.Min(StartTilePosition.x, EndTilePosition.x);
            int ex = Mathf.Max(StartTilePosition.x, EndTilePosition.x);
            int sy = Mathf.Min(StartTilePosition.y, EndTilePosition.y);
            int ey = Mathf.Max(StartTilePosition.y, EndTilePosition.y);

            int x = JUtil.RandomRange(sx, ex + 1);
            int y = JUtil.RandomRange(sy, ey + 1);
            return new Vector2Int(x, y);
        }

        /// <summary>
        /// construct all tiles
        /// </summary>
        public bool ConstructAllTiles()
        {
            DcBackground background = Background;
            List<Vector3> pathList = new List<Vector3>();

            foreach (DcPlanTile planTile in _planTiles)
            {
                // Only markers flagged as main building tile place an asset, so a multi-cell asset
                // is added once at its anchor and not once per covered cell. Rotation is fixed at
                // 0.
                if (planTile.AssigendTileAsset != null && planTile.IsMainBuildingTile)
                {
                    FieldTileLayer.AddTile(planTile.AssigendTileAsset, planTile.Position, 0f);
                }
                // 임시 차량생성


                if (TileAreaType == eTileAreaType.Road) pathList.Add(planTile.Position);
            }

            // 다 생성되면 차를 생성하는 로직
            if (pathList.Count > 0)
            {
                // One vehicle is generated, running from the first collected road position to the
                // last.
                DcCarGenerate.Instance.GenerateMovingVehicle(pathList[0], pathList[pathList.Count - 1]);
                pathList.Clear();
            }

            // MonoBehaviour.Invoke calls AlphaControl by name after one second, and that method
            // has an empty body.
            Invoke("AlphaControl",1f);
           
            // The markers are destroyed once the field tiles exist, while the group keeps its net
            // data. The return value is false in every case.
            ClearPlanTiles();


            return false;
        }

        public void AlphaControl()
        {
        }



        #region DC staff
        /// <summary>
        /// Net maked staff
        /// </summary>
        internal void NetSend_Staff(string simChterType, Vector3 position)
        {
            // Only a request with a random heading between 0 and 360 degrees is sent here. No
            // character is created in this method.
            float rotY = JUtil.RandomRange(0f, 360f);
            DcNetClient.MakeSimCharacter(PlanTileGroupId, simChterType, position, rotY);
        }

        /// <summary>
        /// Creates the character locally and hands this group to it through Construct. The overload
        /// below does the same from received net data.
        /// </summary>
        internal DcSimCharacter Staff(string simChterType, Vector3 position, float rotY, eNetRole netRole, DcfsUser serverUser)
        {
            DcSimCharacter staff = FieldUnitManager.AddSimCharacter(simChterType, position, rotY, netRole);
            staff.ServerUser = serverUser;

            staff.Construct(this);

            return staff;
        }


        internal DcSimCharacter Staff(DcNetData_SimCharacter netdata, eNetRole netRole)
        {
            DcSimCharacter staff = FieldUnitManager.AddSimCharacter(netdata.SimCharterType, netdata.Position, netdata.RotationY, netRole);
            staff.NetData = netdata;

            staff.Construct(this);

            return staff;
        }
        #endregion
        #region Building pattern
        public void BuildingPattern()
        {
            // column counts the leading markers that share the first marker's local z, which is
            // the width of the first row. This relies on the creation loops filling Region groups
            // row by row.
            float column = 0;
            foreach (DcPlanTile pattern in _planTiles)
            {
                if (_planTiles[0].LocalPosition.z != pattern.LocalPosition.z) break;
                ++column;
            }

            // column is a float, so the division is not truncated and a partial last row still
            // gets a pass: 10 markers with column 4 give 2.5 and rows 0, 1, 2, the last stopped at
            // index 10 by the break. With no markers, column stays 0 and 0/0 is NaN, so the loop
            // does not run.
            for (int i = 0; i < (_planTiles.Count / column); i++)
            {
                // Row 0 and the later rows apply the same rule. Together they give every
                // unassigned marker a random single-cell asset and make it its own main tile.
                if(i == 0)
                {
                    for (int j = 0; j < column; j++)
                    {
                        if (_planTiles[j].AssigendTileAsset != null) continue;
                        _planTiles[j].AssigendTileAsset = AssetManager.FindRandomTileAsset(TileLayer, TileAreaType, 1);
                        _planTiles[j].MainBuildingTile = _planTiles[j];
                    }
                }
                else
                {
                    for (int n = 0; n < column; n++)
                    {
                        int index = i * (int)column + n;
                        if (index >= _planTiles.Count) break;
                        if (_planTiles[index].AssigendTileAsset != null) continue;
                        _planTiles[index].AssigendTileAsset = AssetManager.FindRandomTileAsset(TileLayer, TileAreaType, 1);
                        _planTiles[index].MainBuildingTile = _planTiles[index];
                    }
                }
                
            }
        }
        #endregion
    }
}
