/*
 * Represents one field tile: its settings, data info, rule-tile state and collider, plus the
 * operations that spawn, stack and lower tiles on a DeFieldTileLayer. Assigning DataInfo sets the
 * land type and, for non-water land, attaches the Land rule tile. The first tiling rule of that
 * rule tile supplies the neighbor offsets that LiftUp and GetDown check. New tiles are spawned
 * asynchronously at tile position times TileSize, and both stacking operations update the A* graph
 * around the affected object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
	public class DeFieldTile : DeBaseObject
	{
		// -------------------------------------------------------------

		[System.Serializable]
		public class NSetting
		{
			public GameObject Root;
			public GameObject ModelRoot;
			public eTileLayer TileLayer = eTileLayer.Ground;
			public eLandType LandType;
			public Vector3Int TileCount = new Vector3Int(1, 1, 1);
			public int BuildingCost = 1;
		}

		// -------------------------------------------------------------

		public NSetting Setting = new NSetting();
		protected BoxCollider _collider;

		protected DeFieldRuleTile _ruleTile;
		protected DeDataInfo_FieldObject _dataInfo;

		protected int _ruleTileModelIndex;
		protected int _ruleTileModelCount = 1;

		protected long _appliedRuleTileGuid;

		public bool IsWater { get => eLandType.Water == LandType; }
		public bool IsCollision { get => IsWater; }

		public DeDataInfo_FieldObject DataInfo
		{
			get { return _dataInfo; }
			set
			{
				_dataInfo = value;
				// A null data info gives LandType Max, which is not Water, so the tile still gets
				// the Land rule tile. A water tile keeps whatever rule tile it already had.
				Setting.LandType = (null == _dataInfo) ? eLandType.Max : _dataInfo.LandType;

				if (false == IsWater)
				{
					RuleTile = AssetManager.FindRuleTile(eRuleTile.Land);
				}
			}
		}

		public eTileLayer TileLayer
		{
			get => Setting.TileLayer;
			set => Setting.TileLayer = value;
		}
		public eLandType LandType
		{
			get => Setting.LandType;
			set => Setting.LandType = value;
		}
		public Vector3Int TileCount
		{
			get => Setting.TileCount;
			set => Setting.TileCount = value;
		}
		public int BuildingCost
		{
			get => Setting.BuildingCost;
			set => Setting.BuildingCost = value;
		}

		/// <summary>
		/// This lookup includes inactive children, unlike the one in Awake, so a disabled collider
		/// is still found.
		/// </summary>
		public virtual BoxCollider Collider { get { if (null == _collider) { _collider = GetComponentInChildren<BoxCollider>(true); } return _collider; } }
		public virtual Vector3 ColliderSize { get => Collider.size; }
		public virtual Vector3 ColliderCenter { get => Collider.center; }

		public int RuleTileModelCount { get => _ruleTileModelCount; set => _ruleTileModelCount = value; }
		/// <summary>
		/// True only when there are several models and the index is not yet on the last one. With a
		/// count of 3, indices 0 and 1 give true and 2 gives false; a count of 1 is always false.
		/// </summary>
		public bool IsChangeRuleTileModel { get => 1 < RuleTileModelCount && RuleTileModelIndex < (RuleTileModelCount - 1); }

		public DeFieldRuleTile RuleTile { get => _ruleTile; set => _ruleTile = value; }
		public int RuleTileModelIndex { get => _ruleTileModelIndex; set => _ruleTileModelIndex = value; }
		public DeFieldTileLayer FieldTileLayer => Background.GetFieldTileLayer(TileLayer);

		/// <summary>
		/// Only the first tiling rule's offsets are used. Without a rule tile this is null, and
		/// LiftUp and GetDown then refuse.
		/// </summary>
		public List<Vector2Int> NeighborPositions => (null == RuleTile) ? null : RuleTile.m_TilingRules[0].m_NeighborPositions;

		public long AppliedRuleTileGuid
		{
			get { return _appliedRuleTileGuid; }
			set { _appliedRuleTileGuid = value; }
		}

		public void Awake()
		{
			_collider = GetComponentInChildren<BoxCollider>();
		}

		public void ChangeMaterial(DeDataInfo_FieldObject dataInfo)
		{
			DataInfo = dataInfo;

			// _dataInfo must be non-null here. Water tiles keep their prefab material, while other
			// land types pick a material indexed by LandType.
			if (eLandType.Water == _dataInfo.LandType)
			{
				return;
			}

			Setting.ModelRoot.GetComponent<MeshRenderer>().material = DeRoot.Instance.Resources.TileMats[(int)_dataInfo.LandType];
		}

		internal void ChangeModel(GameObject newModel, Vector3 pos, Quaternion rot, Vector3 scale)
		{
			if (null != Setting.ModelRoot)
			{
				// Destroy is deferred to the end of the frame, so the old model still exists
				// during the rest of this call.
				Destroy(Setting.ModelRoot);
			}

			Setting.ModelRoot = newModel;

			if (null != newModel)
			{
				// The model is parented under Root and placed with the given local position,
				// rotation and scale.
				newModel.transform.parent = Setting.Root.transform;
				newModel.transform.localPosition = pos;
				newModel.transform.localRotation = rot;
				newModel.transform.localScale = scale;

				newModel.SetActive(true);
			}
		}

		public static Vector3Int GetTilePosition(Vector3 worldPosition, int indexX, int indexY, int indexZ)
		{
			var tileSize = DeBase.TileSize;
			// Offsets are tile counts scaled by TileSize before conversion, so index (1,0,0) is
			// the tile one step along x from worldPosition.
			return DeBase.ToTilePosition(worldPosition + new Vector3(tileSize * indexX, tileSize * indexY, tileSize * indexZ));
		}

		public Vector3Int GetTilePosition(int indexX, int indexY, int indexZ)
		{
			return GetTilePosition(Position, indexX, indexY, indexZ);
		}

		public Vector3Int GetTileStartPosition()
		{
			return GetTilePosition(0, 0, 0);
		}

		public async Task<DeFieldTile> LiftUp()
		{
			var tilePos = this.TilePosition;
			// A tile at MaxFieldFloor cannot be lifted, because the new tile would sit above it.
			if (DeBase.MaxFieldFloor <= tilePos.y)
			{
				return null;
			}

			// Every neighbor offset must hold a tile on the same floor, so only tiles surrounded
			// on their layer can be raised.
			var neighborPositions = NeighborPositions;
			if (null == neighborPositions)
			{
				return null;
			}

			var fieldTileLayer = FieldTileLayer;
			foreach (var pos in neighborPositions)
			{
				var tile = fieldTileLayer.GetTile(tilePos + new Vector3Int(pos.x, 0, pos.y));
				if (null == tile)
				{
					return null;
				}
			}

			////////////

			var leftUpTilePos = tilePos + Vector3Int.up;

			// The raised tile copies this tile's asset and data and is placed one floor up at tile
			// position times TileSize. It is parented under the background's main tile root
			// whatever its layer.
			var upTile = (await JAssetManager.InstantiateAsync(DataInfo.AssetName, new Vector3(leftUpTilePos.x, leftUpTilePos.y, leftUpTilePos.z) * DeBase.TileSize, Quaternion.identity, Background.Setting.MainTileRoot.transform)).GetComponent<DeFieldTile>();

			upTile.DataInfo = DataInfo;
			upTile.ChangeMaterial(upTile.DataInfo);

			// If AddTile fails, the object created above is destroyed and null is returned.
			if (false == fieldTileLayer.AddTile(upTile, leftUpTilePos))
			{
				Destroy(upTile.gameObject);
				return null;
			}

			AstarPath.active.UpdateGraphs(upTile.gameObject);
			return upTile;
		}

		public bool GetDown()
		{
			var tilePos = TilePosition;
			if (tilePos.y <= 0)
			{
				return false;
			}

			var neighborPositions = NeighborPositions;
			if (null == neighborPositions)
			{
				return false;
			}

			var fieldTileLayer = FieldTileLayer;

			foreach (var pos in neighborPositions)
			{
				// Lowering is refused when any neighbor offset has a tile one floor above. Floor 0
				// can never be lowered.
				var tile = fieldTileLayer.GetTile(tilePos + new Vector3Int(pos.x, 1, pos.y));
				if (null != tile)
				{
					return false;
				}
			}

			// Only the layer's RemoveTile is called here; this object is not destroyed, and the
			// graph is updated around it afterwards.
			if (false == fieldTileLayer.RemoveTile(this))
			{
				return false;
			}

			AstarPath.active.UpdateGraphs(this.gameObject);

			return true;
		}

		public virtual void SnapRotate()
		{
			// Each call adds 45 degrees about the tile's own up axis, so eight calls bring it back
			// to its starting facing.
			transform.Rotate(0.0f, 45.0f, 0.0f, Space.Self);
		}

		public bool ChangeRuleTileModel(eLandType landType)
		{
			// This only advances the index by one, with no bound check; IsChangeRuleTileModel
			// tells whether another model remains.
			++RuleTileModelIndex;

			return true;
		}

		public static async Task<DeFieldTile> CreateTileAsync(string assetName, Vector3Int tilePos, Transform parentTM)
		{
			// GetComponent yields null when the prefab has no DeFieldTile, which is why callers
			// check the result.
			var tile = (await JAssetManager.InstantiateAsync(assetName, new Vector3(tilePos.x, tilePos.y, tilePos.z) * DeBase.TileSize, Quaternion.identity, parentTM)).GetComponent<DeFieldTile>();

			// Clearing DataInfo sets LandType to Max and attaches the Land rule tile.
			tile.DataInfo = null;

			return tile;
		}

		public static async Task<DeFieldTile> CreateTileAsync(DeDataInfo_FieldObject dataInfo, Vector3Int tilePos, Transform parentTM)
		{
			var tile = (await JAssetManager.InstantiateAsync(dataInfo.AssetName, new Vector3(tilePos.x, tilePos.y, tilePos.z) * DeBase.TileSize, Quaternion.identity, parentTM)).GetComponent<DeFieldTile>();

			// ChangeMaterial also assigns DataInfo, so the tile gets its land type and, for
			// non-water land, its material.
			tile.ChangeMaterial(dataInfo);

			return tile;
		}
	}
}
