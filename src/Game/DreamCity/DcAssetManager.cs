/*
 * Loads the scene's tile prefabs, rule tiles, sim characters and building prefabs into lookup
 * collections. It also supplies coordinate and label helpers used across the city code.
 * LoadAllAssets must run before any tile or character lookup: it gathers tiles from the child
 * named "Tiles", initializes every rule tile, then hands each tile its matching rule tile and its
 * position and indexes it by width plus height. Buildings are loaded separately by
 * LoadAllBuildings from fixed resource paths, and the FirstOrDefault lookups return null when
 * nothing matches. DcBase holds static settings and converts between world units and tile cells.
 */
using Zensator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using static UnityEngine.UI.Image;

namespace Zensator.Game.DreamCity
{
    public class DcAssetManager : DcBaseObject
    {
        /// <summary>
        /// Plan tile prefabs indexed by GetPlanTile as layer value times two, plus one for the
        /// unbuildable variant, so the eight slots hold pairs for layer values 0 to 3.
        /// </summary>
        public GameObject[] PlanTiles = new GameObject[8];
        /// <summary>
        /// Road plan prefabs used for every layer when the area type is Road: slot 0 is buildable,
        /// slot 1 is unbuildable.
        /// </summary>
        public GameObject[] RoadPlanTiles = new GameObject[2];
        /// <summary>
        /// False while LoadAllAssets is collecting assets; set true once tiles and characters are
        /// gathered.
        /// </summary>
        [HideInInspector] public bool Initialized;
        public DcFieldRuleTile[] RuleTiles;
        public DcFieldTile[] TileAssets => _tileAssets;
        protected DcFieldTile[] _tileAssets;
        public GameObject SimCharacterRoot;
        public List<DcFieldBuilding> BuildingAssets => _buildingAssets;
        public Dictionary<int, List<DcFieldTile>> SizeSortedTileAssets => _sizeSortedTileAssets;
        /// <summary>
        /// Tiles are grouped by TileCount.x + TileCount.y, so a 2x3 tile lands under key 5 together
        /// with any 1x4 tile; each list is created the first time its key appears.
        /// </summary>
        protected Dictionary<int, List<DcFieldTile>> _sizeSortedTileAssets = new Dictionary<int, List<DcFieldTile>>();
        protected List<DcFieldBuilding> _buildingAssets = new List<DcFieldBuilding>();
        public GameObject[] SimCharacters => _simCharacters;
        protected GameObject[] _simCharacters;
        public async Task LoadAllAssets()
        {
            Initialized = false;
            initTileAssets();
            // Each child of SimCharacterRoot becomes a character template, and FindSimCharacter
            // matches them by GameObject name.
            _simCharacters = SimCharacterRoot.GetChildGameObjects().ToArray();
            // The flag is set before the final wait, so code polling it sees true before the
            // returned task completes.
            Initialized = true;
            await new WaitForSeconds(0.5f); 
        }
        protected void initTileAssets()
        {
            // Child order under "Tiles" fixes each tile's position in the array, and that position
            // is passed to InitializeAsset below.
            _tileAssets = transform.Find("Tiles").GetChildComponents<DcFieldTile>().ToArray();
            // Rule tiles are initialized first so each is ready before a tile asset receives it.
            RuleTiles.ForEach(rt => rt.Initialize());
            for (int i = 0; i < _tileAssets.Length; i++)
            {
                var tileAsset = _tileAssets[i];
                // FindRuleTile yields null when no rule tile shares the TileType, and that null is
                // passed on unchanged.
                tileAsset.InitializeAsset(FindRuleTile(tileAsset.TileType), i);
                int size = tileAsset.TileCount.x + tileAsset.TileCount.y;
                if (!_sizeSortedTileAssets.ContainsKey(size))
                {
                    _sizeSortedTileAssets.Add(size, new List<DcFieldTile>());
                }
                _sizeSortedTileAssets[size].Add(tileAsset);
            }
        }

        public DcFieldTile FindTileAsset(string tileType)
        {
            return TileAssets.FirstOrDefault(rt => rt.TileType == tileType);
        }
        public DcFieldTile FindTileAsset(int tileAssetId)
        {
            return TileAssets.FirstOrDefault(rt => rt.TileAssetId == tileAssetId);
        }
        /// <summary>
        /// Only square tiles match because both dimensions must equal tileCount, so 2 selects 2x2
        /// tiles but not 2x1. The query is lazy and runs again each time it is enumerated.
        /// </summary>
        public IEnumerable<DcFieldTile> FindTileAssets(eTileLayer tileLayer, eTileAreaType areaType, int tileCount)
        {
            return TileAssets.Where(rt => 
            {
                return rt.TileLayer == tileLayer && rt.AreaType == areaType && rt.TileCount.x == tileCount && rt.TileCount.y == tileCount;
            });
        }
        /// <summary>
        /// Picks one of the matching square tiles through the Random extension.
        /// </summary>
        public DcFieldTile FindRandomTileAsset(eTileLayer tileLayer, eTileAreaType areaType, int tileCount)
        {
            return FindTileAssets(tileLayer, areaType, tileCount).Random();
        }
        public DcFieldRuleTile FindRuleTile(string tileType)
        {
            return RuleTiles.FirstOrDefault(rt => rt.TileType == tileType);
        }
        /// <summary>
        /// Despite its name, tileType carries a layer value. Roads ignore the layer; otherwise
        /// layer value 1 with buildable false selects index 1*2+1 = 3.
        /// </summary>
        public GameObject GetPlanTile(eTileLayer tileType, eTileAreaType areaType, bool buildable)
        {
            if (areaType == eTileAreaType.Road)
            {
                return RoadPlanTiles[buildable ? 0 : 1];
            }

            return PlanTiles[((int)tileType) * 2 + (buildable ? 0 : 1)];
        }

        public void LoadAllBuildings()
        {
            // Loads the prefab at the given Resources path, gets or adds its DcFieldBuilding
            // component, appends it to BuildingAssets and tags it with the path and layer.
            Action<eTileLayer, string> loadAssetAction = (layer, name) => 
            {
                var building = Resources.Load<GameObject>(name).GetOrAddComponent<DcFieldBuilding>();
                BuildingAssets.Add(building);
                // The full resource path serves as the building's name, so GetBuildingAsset and
                // GetObjectAssetNames work with paths like the ones below.
                building.AssetName = name;
                building.Layer = layer;
            };

            // All twelve buildings are registered on the Area layer in this order.
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Holder_01");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Holder_02");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Holder_03");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Holder_04");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Holder_05");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Holder_06");

            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Photo_01");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Photo_02");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Photo_03");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Photo_04");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Photo_05");
            loadAssetAction(eTileLayer.Area, "EditorMode/ObjectAssets/Photo_06");
        }
        /// <summary>
        /// Names come back in the order the buildings were loaded.
        /// </summary>
        public string[] GetObjectAssetNames()
        {
            return BuildingAssets.Select(ta => ta.AssetName).ToArray();
        }
        public DcFieldBuilding GetBuildingAsset(string name)
        {
            return BuildingAssets.FirstOrDefault(wa => name == wa.AssetName);
        }

        /// <summary>
        /// Searches the characters gathered by LoadAllAssets, so that call has to come first.
        /// </summary>
        public GameObject FindSimCharacter(string name)
        {
            return SimCharacters.FirstOrDefault(sc => name == sc.name);
        }
    }

    /// <summary>
    /// Static settings and helpers shared by client and server code.
    /// </summary>
    public class DcBase
    {
        public static float FileVersion = 1.3f;
        /// <summary>
        /// World units per tile edge, used by every conversion below.
        /// </summary>
        public static float TileSize = 10;

        /// <summary>
        /// The int cast truncates toward zero: 25 becomes 2, and both -5 and 5 become 0, so cell 0
        /// spans from -10 to 10 exclusive.
        /// </summary>
        public static int ToTilePosition(float wp) => (int)(wp / TileSize);
        public static float ToWorldPosition(int tp) => tp * TileSize;
        /// <summary>
        /// World x and z map to tile x and y; the height is ignored.
        /// </summary>
        public static Vector2Int ToTilePosition(Vector3 wp) => new Vector2Int(ToTilePosition(wp.x), ToTilePosition(wp.z));
        /// <summary>
        /// Returns the cell's corner rather than its center: tile (2,3) gives (20, y, 30).
        /// </summary>
        public static Vector3 ToWorldPosition(Vector2Int tp, float y = 0f) => new Vector3(ToWorldPosition(tp.x), y, ToWorldPosition(tp.y));
        public static Vector3 ToWorldPosition(int tx, int tz, float y = 0f) => new Vector3(ToWorldPosition(tx), y, ToWorldPosition(tz));

        public static float DefaultAreaBudget = 1000f;

        /// <summary>
        /// Layers not listed get an empty label.
        /// </summary>
        public static string ToString(eTileLayer tileLayer)
        {
            switch (tileLayer)
            {
                case eTileLayer.Area: return "타일";
                case eTileLayer.Wire: return "전선";
                case eTileLayer.Waterway: return "수로";
                default: return "";
            }
        }
        public static string ToString(eTileAreaType tileAreaType)
        {
            switch (tileAreaType)
            {
                case eTileAreaType.Road: return "도로";
                case eTileAreaType.Housing: return "주택";
                case eTileAreaType.Business: return "상업지구";
                case eTileAreaType.Factory: return "공장";
                default: return "";
            }
        }
        /// <summary>
        /// Area tiles are labelled by their area type, while every other layer is labelled by the
        /// layer itself.
        /// </summary>
        public static string ToString(eTileLayer tileLayer, eTileAreaType tileAreaType)
        {
            if (tileLayer != eTileLayer.Area)
            {
                return ToString(tileLayer);
            }

            return ToString(tileAreaType);
        }
    }
}
