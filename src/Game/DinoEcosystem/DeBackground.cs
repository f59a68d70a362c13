/*
 * Builds the playing field when enabled. It creates one tile layer per layer kind, fills floor
 * zero with wasteland tiles on a border band and grass tiles inside, then polls until every tile
 * has loaded and the save data is in, rescans pathfinding, fades in and starts the tutorial. Tiles
 * are created by unawaited async calls, so completion is tracked only by a shared counter compared
 * against the expected count. Disabling tears the layers and tile objects down again. The class
 * also answers tile-bounds checks and picks positions and tiles under a screen point.
 */
using System.Linq;
using UnityEngine;


namespace Zensator.Game.DinoEcosystem
{
	public class DeBackground : DeBaseObject
	{
		// ------- for Setting ------- //

		[System.Serializable]
		public class NSetting
		{
			public GameObject MainTileRoot;
			public GameObject WastelandTileRoot;

			public GameObject AnimalRoot;
			public GameObject PlantRoot;

			public Vector3Int SandCount = new Vector3Int(10, 0, 10);
			public Vector3Int TileCount = new Vector3Int(70, DeBase.MaxFieldFloor, 70);
		}

		// ------- for Instance ------- //

		public NSetting Setting = new NSetting();

		protected Transform _layerRoot;
		protected DeFieldTileLayer[] _fieldLayers = new DeFieldTileLayer[(int)eTileLayer.Max];

		////////

		public Vector3Int TileCount => Setting.TileCount;
		public Vector3Int SandCount => Setting.SandCount;
		public int TileCountX => TileCount.x;
		public int TileCountY => TileCount.y;
		public int TileCountZ => TileCount.z;
		public int SandCountX => SandCount.x;
		public int SandCountY => SandCount.y;
		public int SandCountZ => SandCount.z;

		////////

		public bool IsValidTile(int tileX, int tileY, int tileZ)
		{
			// Bounds are half-open on each axis: with TileCountX of 70, x from 0 to 69 is valid
			// and 70 is not.
			return
				0 <= tileX &&
				tileX < TileCountX &&
				0 <= tileY &&
				tileY < TileCountY &&
				0 <= tileZ &&
				tileZ < TileCountZ;
		}

		public bool IsValidTile(Vector3Int tilePosition)
		{
			return IsValidTile(tilePosition.x, tilePosition.y, tilePosition.z);
		}

		public bool IsValidWorldPosition(Vector3 worldPosition)
		{
			var tilePosition = DeBase.ToTilePosition(worldPosition);

			return IsValidTile(tilePosition);
		}


		public void OnEnable()
		{
			// Layers must exist before ground tiles are made, because each finished tile is added
			// to GroundLayer or WastelandFloor.
			MakeFieldTileLayers();
			MakeDefaultGround();

			DeRoot.InGame = true;

			DeSaveLoadManager.Instance.LoadDatas();
		}

		public void OnDisable()
		{
			RemoveDefaultGround();
		}

		public void MakeFieldTileLayers()
		{
			var tileCount = DeClientInstance.Background.TileCount;

			System.Action<eTileLayer> makeLayer = (layer) =>
			{
				var fieldLayerGO = new GameObject(layer.ToString()){ transform = {parent = transform}};
				var fieldTileLayer = fieldLayerGO.AddComponent<DeFieldTileLayer>();
				fieldTileLayer.Initialize(layer, tileCount);

				_fieldLayers[(int)layer] = fieldTileLayer;
			};

			// Each array index is cast to eTileLayer, so a layer is stored at its enum value and
			// indexing relies on the enum running from 0 up to Max without gaps.
			for (int i = 0; i < _fieldLayers.Length; i++)
			{
				makeLayer((eTileLayer)i);
			}
		}

		public DeFieldTileLayer GetFieldTileLayer(eTileLayer layer) => _fieldLayers[(int)layer];
		public DeFieldTileLayer GroundLayer => _fieldLayers[(int)eTileLayer.Ground];
		public DeFieldTileLayer FarmlandFloor => _fieldLayers[(int)eTileLayer.Farmland];
		public DeFieldTileLayer WastelandFloor => _fieldLayers[(int)eTileLayer.Wasteland];

		////////////////////////
		private int _currentLoadCount = 0;
		private int _allLoadCount = 0;

		private JScheduledEvent _loadSE = null;
		public bool IsComplete => _allLoadCount <= _currentLoadCount;

		public void MakeDefaultGround()
		{
			// The expected count is one tile per floor-zero cell. With the default 70 by 70 field
			// this is 4900, and IsComplete turns true once that many tiles have been added.
			_currentLoadCount = 0;
			_allLoadCount = TileCountZ * TileCountX;

			for (int indexZ = 0; indexZ < TileCountZ; indexZ++)
			{
				for (int indexX = 0; indexX < TileCountX; indexX++)
				{
					// A cell is wasteland when it lies within SandCount of any edge. With the
					// defaults, x or z below 10 or at 60 and above gives 2400 wasteland cells and
					// a 50 by 50 grass interior of 2500.
					if (indexZ < SandCountZ || (TileCountZ - SandCountZ) <= indexZ || indexX < SandCountX || (TileCountX - SandCountX) <= indexX)
					{
						// The add calls are not awaited, so all tiles are requested at once and
						// can finish in any order.
						addWastelandTile(new Vector3Int(indexX, 0, indexZ));
					}
					else
					{
						addMainTile(new Vector3Int(indexX, 0, indexZ));
					}
				}
			}

			// Every 0.1 seconds this checks that all tiles are in and the save data has loaded.
			// The repeat is stopped first so the completion steps run once, and pathfinding is
			// then scanned over the finished ground.
			_loadSE = JScheduler.Instance.Repeat(0.1f, async (bg) =>
			{
				if (bg.IsComplete && DeSaveLoadManager.Instance.IsLoaded)
				{
					_loadSE.Stop();

					AstarPath.active.Scan();

					await JSingleton<JWindowManager>.Instance.FadeInAsync();
					DeTutorialManager.Instance.StartTutorial(eTutorialType.ControllDesc);

					JEventHandler.ExecuteEvent("OnLoadComplete");
				}
			}, this);
		}

		private async void addWastelandTile(Vector3Int tilePos)
		{
			var tile = await DeFieldTile.CreateTileAsync("Assets/Data/12. FieldUnits/04. Tiles/WastelandTile.prefab",
											tilePos,
											Setting.WastelandTileRoot.transform);

			// nullex
			if (null == tile)
			{
				return;
			}

			// The counter advances only when both creation and AddTile succeed, so a tile that
			// fails either step does not count toward IsComplete.
			if (WastelandFloor.AddTile(tile, tile.TilePosition))
			{
				++_currentLoadCount;
			}
		}

		private async void addMainTile(Vector3Int tilePos)
		{
			var tile = await DeFieldTile.CreateTileAsync(DeDataInfoManager.FindFieldObject((int)eFieldObjectType.Tile_Grass), tilePos, Setting.MainTileRoot.transform);

			// nullex
			if (null == tile)
			{
				return;
			}

			if (GroundLayer.AddTile(tile, tile.TilePosition))
			{
				++_currentLoadCount;
			}
		}

		public void RemoveDefaultGround()
		{
			for (var i = 0; i < (int)eTileLayer.Max; ++i)
			{
				DestroyImmediate(_fieldLayers[i].gameObject);
			}

			// Children are destroyed from the last index down because DestroyImmediate removes
			// each child at once, which would shift later indices in a forward loop.
			for (int i = Setting.MainTileRoot.transform.childCount - 1; 0 <= i; --i)
			{
				DestroyImmediate(Setting.MainTileRoot.transform.GetChild(i).gameObject);
			}

			for (int i = Setting.WastelandTileRoot.transform.childCount - 1; 0 <= i; --i)
			{
				DestroyImmediate(Setting.WastelandTileRoot.transform.GetChild(i).gameObject);
			}

			// Pathfinding is rescanned only while an A* instance is still active, so the graph no
			// longer reflects the removed ground.
			if (null != AstarPath.active)
			{
				AstarPath.active.Scan();
			}
		}

		public bool PickPosition(Vector3 scnPos, out Vector3 position)
		{
			// On a miss, position is set to zero and false is returned.
			if (JUtil.RaycastScreen(UnityCamera, scnPos, out var hit))
			{
				position = hit.point;
				return true;
			}

			position = Vector3.zero;
			return false;
		}

		public DeFieldTile PickTile(Vector3 scnPos, eTileLayer tileLayer)
		{
			var mainAvatar = DeClientInstance.MainAvatar;

			// The ray is used only for its origin, to order all hits nearest first.
			var ray = UnityCamera.ScreenPointToRay(scnPos + Vector3.forward);

			// 항상 카메라와 너무 가까운 것은 무시할 것.
			foreach (var hit in JUtil.RaycastAllScreen(UnityCamera, scnPos + Vector3.forward).OrderBy(hit => (hit.point - ray.origin).sqrMagnitude))
			{
				// GetComponentInParent lets a hit on a tile's child model resolve to the tile.
				// Hits without a DeFieldTile or on another layer are skipped, and null means
				// nothing matched.
				var found = hit.transform.GetComponentInParent<DeFieldTile>();
				if (null != found && found.TileLayer == tileLayer)
				{
					return found;
				}
			}

			return null;
		}
	}
}
