/*
 * Matches neighbor patterns on a tile grid to choose a model for each field tile, and defines the
 * field tile and building components that carry those models. A DcFieldRuleTile holds TilingRules,
 * each an ordered list of eight neighbor offsets paired with match codes. Initialize must run
 * first: it builds the match arrays from InputNeighbors and then collects every offset the rules
 * can test. RuleMatches checks a rule at a cell as given and then under the rule's allowed
 * rotations or mirrors, and returns a rotation and scale that fit the parameters of
 * DcFieldTile.ChangeModel. DcFieldTile snaps copies of itself to the grid and swaps its model.
 * DcFieldBuilding wraps a cloned model in a new object with a fitted BoxCollider and writes its
 * layer to a binary stream.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Zensator.Game.DreamCity
{
    using UnityEngine;


    #region DcFieldRuleTile
    /// <summary>
    /// 
    /// 타일 클래스
    /// 
    /// </summary>
    [Serializable]
    public class DcFieldRuleTile
    {
        public string TileType;

        #region Reference
        public GameObject BaseModel;

        [Serializable]
        public class TilingRule
        {
            public string Comment;
            /// <summary>
            /// Inside DcFieldRuleTile, the nested enum Transform hides UnityEngine.Transform. This
            /// field therefore holds that enum, which selects the rotations or mirrors that
            /// RuleMatches and UpdateNeighborPositions try.
            /// </summary>
            public Transform m_RuleTransform;

            public GameObject Output;

            #region NeighborSetting

            public List<Vector2Int> m_NeighborPositions
            {
                get { return _neighborPositions; }
            }
            /// <summary>
            /// Runs parallel to the neighbor positions: entry i is the match code for offset i. A
            /// code of 1 means This, 2 means NotThis, and 0 accepts any cell.
            /// </summary>
            [HideInInspector]
            public int[] m_NeighborMatches;
            /// <summary>
            /// Comma-separated indices into the eight neighbor offsets, each of which Initialize
            /// marks as This. For example, "1,4" requires the cells at offsets (0,1) and (1,0) to
            /// use the same rule tile.
            /// </summary>
            public string InputNeighbors;


            #endregion


            [HideInInspector]
            public long RuleTileGuid = JUniqueID.NewID();


            /// <summary>
            /// Default offsets in rows, top row first: index 0 is (-1,1), 3 is (-1,0), 4 is (1,0)
            /// and 7 is (1,-1). The centre cell is not included.
            /// </summary>
            private List<Vector2Int> _neighborPositions = new List<Vector2Int>
        {
            new Vector2Int(-1, 1),
            new Vector2Int(0, 1),
            new Vector2Int(1, 1),
            new Vector2Int(-1, 0),
            new Vector2Int(1, 0),
            new Vector2Int(-1, -1),
            new Vector2Int(0, -1),
            new Vector2Int(1, -1)
        };

            public TilingRule Clone()
            {
                return new TilingRule();
            }

            public Dictionary<Vector2Int, int> GetNeighbors()
            {
                Dictionary<Vector2Int, int> neighbors = new Dictionary<Vector2Int, int>();
                // Pairs offsets with codes only up to the shorter of the two lists.
                // m_NeighborMatches must already be set, or reading its Length throws.
                for (int i = 0; i < m_NeighborMatches.Length && i < _neighborPositions.Count; i++)
                {
                    neighbors.Add(_neighborPositions[i], m_NeighborMatches[i]);
                }

                return neighbors;
            }

            public void ApplyNeighbors(Dictionary<Vector2Int, int> dict)
            {
                // Keys and Values of the same unchanged Dictionary enumerate in matching order, so
                // offset i still pairs with code i afterwards.
                _neighborPositions = dict.Keys.ToList();
                m_NeighborMatches = dict.Values.ToArray();
            }

            public BoundsInt GetBounds()
            {
                // Starts as the 1 by 1 box of the centre cell and grows to cover each offset. With
                // the default eight offsets, x and y run from -1 to 2, giving a 3 by 3 box.
                BoundsInt bounds = new BoundsInt(Vector3Int.zero, Vector3Int.one);
                foreach (var key in GetNeighbors())
                {
                    bounds.xMin = Mathf.Min(bounds.xMin, key.Key.x);
                    bounds.yMin = Mathf.Min(bounds.yMin, key.Key.y);
                    bounds.xMax = Mathf.Max(bounds.xMax, key.Key.x + 1);
                    bounds.yMax = Mathf.Max(bounds.yMax, key.Key.y + 1);
                }

                return bounds;
            }
        }

        [HideInInspector]
        public long RuleTileGuid = JUniqueID.NewID();


        //TilingRules List
        public TilingRule[] m_TilingRules;


        #endregion


        /// <summary>
        /// Describes how the Tile reacts to Tiles of a certain type around it.
        /// </summary>
        public class eNeighborMatch
        {
            /// <summary>
            /// Whether the Tile will react to another Tile part of the specified Tile.
            /// </summary>
            public const int This = 1;
            /// <summary>
            /// Whether the Tile will react to a Tile not part of the specified Tile.
            /// </summary>
            public const int NotThis = 2;
        }

        public enum Transform
        {
            Fixed, Rotated, MirrorX, MirrorY, MirrorXY
        };

        /// <summary>
        /// Union of every offset any rule can test after its rotations or mirrors; filled by
        /// UpdateNeighborPositions.
        /// </summary>
        private HashSet<Vector2Int> m_NeighborPositions = new HashSet<Vector2Int>();
        public HashSet<Vector2Int> NeighborPositions
        {
            get
            {
                // Refilled lazily when empty, so if the rules yield no offsets, every access
                // recomputes the set.
                if (m_NeighborPositions.Count == 0)
                {
                    UpdateNeighborPositions();
                }
                return m_NeighborPositions;
            }
        }


        #region Methods
        /// <summary>
        /// Initializes the tile and sets default values.
        /// </summary>
        public void Initialize()
        {
            foreach (TilingRule rule in m_TilingRules)
            {
                // Each rule gets a new eight-entry array of zeros. Entries not listed in
                // InputNeighbors therefore accept any neighbor, and earlier codes are discarded.
                rule.m_NeighborMatches = new int[8];

                if (string.IsNullOrWhiteSpace(rule.InputNeighbors))
                {
                    continue;
                }
                var neighbors = rule.InputNeighbors.Split(',');
                // int.Parse throws on any entry that is not an integer, and an index outside 0 to
                // 7 throws when it is written below.
                var values = neighbors.Select(r => int.Parse(r)).ToArray();

                for (int i = 0; i < values.Length; i++)
                {
                    rule.m_NeighborMatches[values[i]] = eNeighborMatch.This;
                }
            }

            // Runs after the arrays are built, because collecting offsets reads m_NeighborMatches.
            UpdateNeighborPositions();
        }


        public void UpdateNeighborPositions()
        {
            var positions = m_NeighborPositions;
            // The shared set is cleared in place, so callers holding NeighborPositions see the new
            // contents.
            positions.Clear();
            foreach (TilingRule rule in m_TilingRules)
            {
                foreach (var kvp in rule.GetNeighbors())
                {
                    var p = kvp.Key;

                    // For example, offset (1,1) on a Rotated rule adds (1,1), (1,-1), (-1,-1) and
                    // (-1,1), the results for 0, 90, 180 and 270 degrees.
                    if (rule.m_RuleTransform == Transform.Rotated)
                    {
                        positions.Add(kvp.Key);

                        for (int angle = 90; angle < 360; angle += 90)
                        {
                            positions.Add(GetRotatedPosition(p, angle));
                        }
                    }
                    else if (rule.m_RuleTransform == Transform.MirrorXY)
                    {
                        positions.Add(kvp.Key);
                        // Adds the offset flipped on both axes and on each axis alone, the same
                        // three mirror cases that RuleMatches checks.
                        positions.Add(GetMirroredPosition(p, true, true));
                        positions.Add(GetMirroredPosition(p, true, false));
                        positions.Add(GetMirroredPosition(p, false, true));
                    }
                    else if (rule.m_RuleTransform == Transform.MirrorX)
                    {
                        positions.Add(kvp.Key);
                        positions.Add(GetMirroredPosition(p, true, false));
                    }
                    else if (rule.m_RuleTransform == Transform.MirrorY)
                    {
                        positions.Add(kvp.Key);
                        positions.Add(GetMirroredPosition(p, false, true));
                    }
                    else
                    {
                        // Fixed, or any other value, adds only the offset as given.
                        positions.Add(kvp.Key);
                    }
                }
            }
        }
        /// <summary>
        /// Checks if a rule matches at a given position to use the respective rule.
        /// </summary>
        /// <param name="rule">Tiling Rule to check.</param>
        /// <param name="tilePos">Position to check as the center.</param>
        /// <param name="tilemap">Tilemap to check.</param>
        /// <param name="pos">Pos of the tile</param>
        /// <returns>Whether or not the rule matches.</returns>
        public virtual bool RuleMatches(TilingRule rule, Vector2Int tilePos, ITileMap<DcFieldTile> tilemap, ref Vector3 pos, ref Quaternion rot, ref Vector3 scale)
        {
            // The untransformed pattern is always tried first with identity rotation and unit
            // scale, so a rule that fits as given never reports a rotation or mirror.
            if (RuleMatches(rule, tilePos, tilemap, 0))
            {
                pos = Vector3.zero;
                rot = Quaternion.Euler(0, 0, 0);
                scale = Vector3.one;
                return true;
            }
            if (rule.m_RuleTransform == Transform.Rotated)
            {
                // Angles are tried in the order 90, 180, 270 and the first fit wins. The angle
                // becomes a rotation about world y, because tile y steps along world z in
                // GetTilePosition.
                for (int angle = 90; angle < 360; angle += 90)
                {
                    if (RuleMatches(rule, tilePos, tilemap, angle))
                    {
                        pos = Vector3.zero;
                        rot = Quaternion.Euler(0, angle, 0);
                        scale = Vector3.one;
                        return true;
                    }
                }
            }
            else if (rule.m_RuleTransform == Transform.MirrorXY)
            {
                // Mirror checks go both axes first, then x, then y. A flip of tile x becomes scale
                // -1 on x, and a flip of tile y becomes scale -1 on z.
                if (RuleMatches(rule, tilePos, tilemap, true, true))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(-1, 1, -1);
                    return true;
                }
                else if (RuleMatches(rule, tilePos, tilemap, true, false))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(-1, 1, 1);
                    return true;
                }
                else if (RuleMatches(rule, tilePos, tilemap, false, true))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(1, 1, -1);
                    return true;
                }
            }
            else if (rule.m_RuleTransform == Transform.MirrorX)
            {
                if (RuleMatches(rule, tilePos, tilemap, true, false))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(-1, 1, 1);
                    return true;
                }
            }
            else if (rule.m_RuleTransform == Transform.MirrorY)
            {
                if (RuleMatches(rule, tilePos, tilemap, false, true))
                {
                    pos = Vector3.zero;
                    rot = Quaternion.identity;
                    scale = new Vector3(1, 1, -1);
                    return true;
                }
            }
            // When nothing fits, the ref outputs keep the caller's values.
            return false;
        }

        /// <summary>
        /// Checks if a rule matches at a given rotation to use the respective rule.
        /// </summary>
        /// <param name="rule">Tiling Rule to check.</param>
        /// <param name="tilePos">Position to check as the center.</param>
        /// <param name="tilemap">Tilemap to check.</param>
        /// <param name="angle">Angle rotation to check.</param>
        /// <returns>Whether or not the rules match.</returns>
        public bool RuleMatches(TilingRule rule, Vector2Int tilePos, ITileMap<DcFieldTile> tilemap, int angle)
        {
            // Only indices present in both lists are tested, so a rule with fewer codes ignores
            // the extra offsets.
            var minval = Math.Min(rule.m_NeighborMatches.Length, rule.m_NeighborPositions.Count);
            for (int i = 0; i < minval; i++)
            {
                var neighbor = rule.m_NeighborMatches[i];
                var p = rule.m_NeighborPositions[i];

                // Each offset is rotated before being added to the centre. At 90 degrees, the code
                // for offset (0,1) is checked against the cell at tilePos + (1,0).
                Vector2Int newPos = GetRotatedPosition(p, angle);

                // Whatever GetTile returns for a cell off the map decides the result there,
                // because both This and NotThis fail on null.
                DcFieldTile other = tilemap.GetTile(GetOffsetPosition(tilePos, newPos));
                if (!RuleMatch(neighbor, other))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if a rule matches at a given mirroring to use the respective rule.
        /// </summary>
        /// <param name="rule">Tiling Rule to check.</param>
        /// <param name="tilePos">Position to check as the center.</param>
        /// <param name="tilemap">Tilemap to check.</param>
        /// <param name="mirrorX">Should it mirror in the X?</param>
        /// <param name="mirrorY">Should it mirror in the Y?</param>
        /// <returns>Whether or not the rules match.</returns>
        public bool RuleMatches(TilingRule rule, Vector2Int tilePos, ITileMap<DcFieldTile> tilemap, bool mirrorX, bool mirrorY)
        {
            var minval = Math.Min(rule.m_NeighborMatches.Length, rule.m_NeighborPositions.Count);
            for (int i = 0; i < minval; i++)
            {
                var neighbor = rule.m_NeighborMatches[i];
                var position = rule.m_NeighborPositions[i];

                // For example, with only mirrorX set, the code for offset (1,1) is checked at
                // tilePos + (-1,1).
                Vector2Int newPos = GetMirroredPosition(position, mirrorX, mirrorY);
                DcFieldTile other = tilemap.GetTile(GetOffsetPosition(tilePos, newPos));

                if (!RuleMatch(neighbor, other))
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Checks if the current tile is the same as another tile.
        /// </summary>
        /// <param name="neighbor">Neighbor to look at.</param>
        /// <param name="other">Other tile to compare to.</param>
        /// <returns>Whether or not the tiles are the same.</returns>
        public virtual bool RuleMatch(int neighbor, DcFieldTile other)
        {
            switch (neighbor)
            {
                case eNeighborMatch.This:
                    // Compares rule tile references, so two cells match only when they hold the
                    // same DcFieldRuleTile instance; an empty cell fails.
                    return other != null && other.RuleTile == this;
                case eNeighborMatch.NotThis:
                    // NotThis needs an occupied cell with a different rule tile, so an empty cell
                    // fails here as well.
                    return other != null && other.RuleTile != this;
            }
            // A code of 0, or any unknown code, accepts every cell.
            return true;
        }

        /// <summary>
        /// Gets the new position rotated baesed on the rotation given.
        /// </summary>
        /// <param name="tilePos">Position to rotate.</param>
        /// <param name="rotation">Angle to rotate at.</param>
        /// <returns>The position rotated.</returns>
        public virtual Vector2Int GetRotatedPosition(Vector2Int tilePos, int rotation)
        {
            switch (rotation)
            {
                case 0: return tilePos;
                // For example, (0,1) becomes (1,0) at 90 degrees, (0,-1) at 180 and (-1,0) at 270.
                case 90: return new Vector2Int(tilePos.y, -tilePos.x);
                case 180: return new Vector2Int(-tilePos.x, -tilePos.y);
                case 270: return new Vector2Int(-tilePos.y, tilePos.x);
            }
            // Angles other than these four multiples of 90 leave the position unchanged.
            return tilePos;
        }

        /// <summary>
        /// Gets the new position with mirroring.
        /// </summary>
        /// <param name="tilePos">Position to rotate.</param>
        /// <param name="mirrorX">Should it mirror in the X?</param>
        /// <param name="mirrorY">Should it mirror in the Y?</param>
        /// <returns>The position mirrored.</returns>
        public virtual Vector2Int GetMirroredPosition(Vector2Int tilePos, bool mirrorX, bool mirrorY)
        {
            // Vector2Int is a struct, so the caller's value is not changed.
            if (mirrorX) { tilePos.x *= -1; }
            if (mirrorY) { tilePos.y *= -1; }
            return tilePos;
        }


        /// <summary>
        /// Adds an offset to a specified position.
        /// </summary>
        /// <param name="tilePos">Position to add the offset to.</param>
        /// <param name="offset">Offset to add with</param>
        /// <returns>Position with the offset.</returns>
        public virtual Vector2Int GetOffsetPosition(Vector2Int tilePos, Vector2Int offset)
        {
            return tilePos + offset;
        }
        #endregion
    }
    #endregion // ~DcFieldRuleTile



    #region DcFieldTile
    /// <summary>
    /// 
    /// // 타일 클래스
    /// 
    /// </summary>
    public class DcFieldTile : DcBaseObject
    {
        #region [Setting] TileMapSetting
        [Serializable]
        public class NSetting
        {
            public eTileLayer TileLayer;
            public eTileAreaType AreaType;
            public string ModelRootName = "Model";

            public string TileType;
            public Vector2Int TileCount = new Vector2Int(1, 1);

            public int BuildingCost = 1;
            public int BuildUniqeID;
        }
        public NSetting Setting = new NSetting();
        #endregion

        #region Variables
        protected int _tileAssetId;
        protected GameObject _modelRoot;
        protected GameObject[] modelRootArray;

        protected DcFieldRuleTile _ruleTile;

        // Tile Animation 효과를 위해서 , 발이 묶여 있을 경우 체크해 놓아야 한다.
        protected long _appliedRuleTileGuid;
        #endregion




        #region Accessors
        public int TileAssetId => _tileAssetId;

        public eTileLayer TileLayer { get => Setting.TileLayer; set => Setting.TileLayer = value; }
        public eTileAreaType AreaType { get => Setting.AreaType; set => Setting.AreaType = value; }
        public string TileType { get => Setting.TileType; set => Setting.TileType = value; }
        public Vector2Int TileCount { get => Setting.TileCount; set => Setting.TileCount = value; }
        public int BuildingCost { get => Setting.BuildingCost; set => Setting.BuildingCost = value; }

        /// <summary>
        /// Reads from LocalPosition and writes through ToWorldPosition at height 0, so the value is
        /// in the parent's space.
        /// </summary>
        public Vector2Int TilePosition { get => DcBase.ToTilePosition(LocalPosition); set => LocalPosition = DcBase.ToWorldPosition(value, 0f); }
        public DcFieldRuleTile RuleTile { get => _ruleTile; set => _ruleTile = value; }

        public long AppliedRuleTileGuid { get => _appliedRuleTileGuid; set => _appliedRuleTileGuid = value; }
        #endregion

        #region Methods
        internal void Awake()
        {
            // Looks up the model by Setting.ModelRootName and falls back to the first child. With
            // no children, _modelRoot stays null.
            _modelRoot = JUtil.FindGameObject(transform, Setting.ModelRootName);
            if (null == _modelRoot && transform.childCount > 0)
            {
                _modelRoot = transform.GetChild(0).gameObject;
            }
        }

        internal void InitializeAsset(DcFieldRuleTile ruleTile, int assetID)
        {
            _tileAssetId = assetID;
            _ruleTile = ruleTile;
        }

        internal DcFieldTile Instantiate(Vector3 position, Transform parentTM)
        {
            // Converting to tile coordinates and back snaps the copy to its cell's world position
            // at height 0.
            var tilePos = DcBase.ToTilePosition(position);
            Vector3 tilePosition = DcBase.ToWorldPosition(tilePos, 0f);
            var go = GameObject.Instantiate(gameObject, tilePosition, Quaternion.identity, parentTM);
            var tile = go.GetOrAddComponent<DcFieldTile>(false);
            // Unity's Instantiate copies only serialized fields, so the protected asset id and
            // rule tile are copied by hand.
            tile._tileAssetId = this._tileAssetId;
            tile.TileLayer = this.TileLayer;
            tile.TileType = this.TileType;
            tile.TileCount = this.TileCount;
            tile._ruleTile = this._ruleTile;
            return tile;
        }

        internal void ChangeModel(GameObject newModel, Vector3 pos, Quaternion rot, Vector3 scale)
        {
            if (_modelRoot != null)
            {
                // Destroy is deferred to the end of the frame, but the old model is dropped from
                // _modelRoot at once.
                GameObject.Destroy(_modelRoot);
            }
            _modelRoot = newModel;
            if (newModel != null)
            {
                // pos, rot and scale are local to this tile, which suits the rotation and mirror
                // values that RuleMatches produces.
                newModel.transform.parent = transform;
                newModel.transform.localPosition = pos;
                newModel.transform.localRotation = rot;
                newModel.transform.localScale = scale;
            }
        }

        /// <summary>
        /// 타일 계산법
        /// </summary>
        public static Vector2Int GetTilePosition(Vector3 worldPosition, Vector2Int tileCount, int indexX, int indexY)
        {
            float tileSize = DcBase.TileSize;
            // Steps indexX tile sizes along world x and indexY along world z before snapping. For
            // example, index (2,1) moves two cells in x and one in z from worldPosition.
            var pos = worldPosition + new Vector3(tileSize * indexX, 0, tileSize * indexY);
            return DcBase.ToTilePosition(pos);
        }

        public Vector2Int GetTilePosition(int indexX, int indexY)
        {
            return GetTilePosition(Position, TileCount, indexX, indexY);
        }

        public Vector2Int GetTileStartPosition()
        {            
            // Index (0,0) adds no offset, so the result is the cell containing Position.
            return GetTilePosition(0, 0);
        }

        public virtual void SnapRotate()
        {
            // Each call adds 45 degrees about local y, so eight calls make a full turn.
            transform.Rotate(0, 45, 0, Space.Self);
        }
        #endregion // ~Methods
    }
    #endregion // ~DcFieldTile


    /////////////////////////////////////////////////////////////////////
    #region DcFieldBuilding
    public class DcFieldBuilding : DcFieldTile
    {
        #region Spec
        /// <summary>
        /// Default layer for a building; it is the only value that WriteStream and ReadStream
        /// store.
        /// </summary>
        protected eTileLayer _layer = eTileLayer.Area;
        public eTileLayer Layer { get => _layer; set => _layer = value; }
        #endregion


        #region Asset
        public string AssetName = "";
        #endregion

        #region BoundingBox
        private BoxCollider _boundingBox;
        public BoxCollider BoundingBox
        {
            get
            {
                if (null == _boundingBox)
                {
                    // Built on first access through UpdateBoundingBox, which also fits it to the
                    // current bounds.
                    _boundingBox = UpdateBoundingBox();
                }
                return _boundingBox;
            }
        }
        #endregion

        /// <summary>
        /// Counts the 45-degree steps taken by SnapRotate; it is never wrapped back to zero.
        /// </summary>
        private int _snapRotateIndex = 0;


        #region Methods
        internal DcFieldBuilding Instantiate(Vector3 position, Quaternion rotation, Transform parentTM = null, float scale = 1f)
        {
            // The whole object, components included, is cloned to serve as the model. Its
            // DcFieldBuilding copy is then destroyed, which Unity defers to the end of the frame.
            var modelGO = GameObject.Instantiate(gameObject);
            modelGO.transform.localScale = Vector3.one * scale;
            GameObject.Destroy(modelGO.GetComponent<DcFieldBuilding>());
            // A new empty object named AssetName becomes the building, so the model sits one level
            // below it.
            var go = new GameObject(AssetName);
            var newBuilding = go.GetOrAddComponent<DcFieldBuilding>(false);
            newBuilding.AssetName = AssetName;
            newBuilding.AttachModel(modelGO, true, true);
            // Without parentTM the copy joins this building's parent, and its position and
            // rotation are set in that parent's space.
            newBuilding.transform.SetParent(parentTM ?? transform.parent);
            newBuilding.transform.localPosition = position;
            newBuilding.transform.localRotation = rotation;
            return newBuilding;
        }
        /// <summary>
        /// 조각 단위로 회전이 되게 함- 회전 애니메이션
        /// </summary>
        public override void SnapRotate()
        {
            transform.Rotate(0, 45, 0, Space.Self);
            ++_snapRotateIndex;
        }

        /// <summary>
        ///  DcFieldBuilding.Model에 모델 넣기
        /// </summary>
        public virtual void AttachModel(GameObject modelGO, bool destroyAllChildren, bool updateModelCenter)
        {
            if (destroyAllChildren)
            {
                // Old children are removed first so that the bounds measured below come only from
                // the new model.
                JUtil.DestroyAllChildren(gameObject, false);
            }
            if (_boundingBox != null)
            {
                // DestroyImmediate removes the old collider now rather than at frame end. Nulling
                // the field makes UpdateBoundingBox set up a collider again for the new model.
                DestroyImmediate(_boundingBox);
                _boundingBox = null;
            }
            JUtil.SetParent(transform, modelGO.transform, true);

            //조각에 맞도록 수정
            var b = UpdateBoundingBox();
            if (updateModelCenter)
            {
                // The model is moved by minus the bounds centre and raised by half the height. For
                // a centre of (0,3,0) and a height of 2, this gives (0,-2,0).
                var modelPos = -b.center;
                modelPos.y += b.size.y / 2;
                modelGO.transform.localPosition = modelPos;

                // Fits the collider again after the model has moved.
                UpdateBoundingBox();
            }
        }

        public void DrawBoundingBox()
        {
            var g = Drawing.Draw.ingame;
            // BoxCollider.bounds is the world-space box, so the drawn wire box follows the
            // building's placement.
            g.WireBox(BoundingBox.bounds);
        }

        public BoxCollider UpdateBoundingBox()
        {
            if (null == _boundingBox)
            {
                _boundingBox = gameObject.GetOrAddComponent<BoxCollider>(false);
            }

            // The collider takes the centre and size found for the whole object.
            Bounds b = JUtil.FindBoundingBox(gameObject);
            _boundingBox.center = b.center;
            _boundingBox.size = b.size;
            return _boundingBox;
        }
        #endregion

        public virtual bool WriteStream(System.IO.BinaryWriter writer)
        {
            // Only the layer is written, as a 32-bit int, and ReadStream reads it back the same
            // way.
            writer.Write((int)_layer);
            return true;
        }

        public virtual bool ReadStream(float fileVersion, System.IO.BinaryReader reader)
        {
            _layer = (eTileLayer)reader.ReadInt32();
            return true;
        }
    }
    #endregion // ~DcFieldBuilding
}
