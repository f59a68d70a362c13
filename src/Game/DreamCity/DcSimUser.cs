/*
 * Holds the local player's edit mode and, on non-server instances, turns pointer input into city
 * actions each frame. Creating a building or road group switches to TileEdit and records the
 * layer, area type and tile type. In TileEdit, holding the left button tracks the picked cell
 * while a box of buildsize cells is drawn; releasing the button adds the tiles, confirms the group
 * and returns to Normal. Staffing mode sends a staff request for each clicked tile. The other
 * methods forward to the background to find groups, spawn staff, finish tiles or delete groups.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public partial class DcSimUser : DcBaseObject
    {
        /// <summary>
        /// Set in Awake, so with several DcSimUser objects the last one awoken is the one the
        /// windows use.
        /// </summary>
        public static DcSimUser Instance;

        public enum eSimUserMode
        {
            Normal,
            TileEdit,
            Staffing,

            /// <summary>
            /// Max marks the end of the list; Update's default branch ignores it.
            /// </summary>
            Max,
        };
        private eSimUserMode _simUserMode;
        public eSimUserMode SimUserMode => _simUserMode;

        public virtual eSimUserType SimUserType => eSimUserType.None;

        public eTileLayer CurrentBackgroundLayer => _currentBackgroundLayer;

        public eUserCharacter UserCharater;

        eTileLayer _currentBackgroundLayer;
        eTileAreaType _editTileAreaType;
        string _editTileType;


        public virtual void Awake()
        {
            Instance = this;
            _simUserMode = eSimUserMode.Normal;
        }
        public virtual void OnEnable()
        {
            this.ChangeMode(eSimUserMode.Normal);
        }
        public void Update()
        {
            // Servers never handle pointer input here.
            if (JEngineBase.IsNetServer)
            {
                return;
            }
            // No mode runs while the pointer is over UI, including the release that places a
            // building; TileEdit then stays active.
            if (JInputSystem.Instance.IsPointerOverUI)
            {
                return;
            }

            switch (_simUserMode)
            {
                default: break;
                case eSimUserMode.Normal: updateMode_Normal(); break;
                case eSimUserMode.TileEdit: updateMode_TileEdit(); break;
                case eSimUserMode.Staffing: updateMode_Staffing(); break;
            }
        }

        /// <summary>
        /// Only logs and stores the mode; no per-mode setup runs on entry.
        /// </summary>
        public void ChangeMode(eSimUserMode mode)
        {
            Debug.Log("[SimUserMode]" + mode);
            _simUserMode = mode;
            switch (mode)
            {
                case eSimUserMode.Normal:
                    break;
                case eSimUserMode.TileEdit:
                    break;

                case eSimUserMode.Staffing:
                    break;
            }
        }

        protected void updateMode_Normal()
        {
            if (Input.GetMouseButtonUp(0))
            {
            }
        }


        /// <summary>
        /// complete true rebuilds the group's tiles and confirms the background's current group at
        /// once; false leaves it for the TileEdit release to fill and confirm.
        /// </summary>
        public DcPlanTileGroup MakePlanTileGroup(DcNetData_PlanTileGroup netdata, bool complete)
        {
            Debug.Log("[MakePlanTile]");
            DcPlanTileGroup group = Background.NewPlanTileGroup(netdata);
            if (complete)
            {
                group.RecreatePlanTiles();
                Background.ConfirmCurrentPlanTileGroup(false);
            }
            return group;
        }

        public DcPlanTileGroup NewPlanTileGroup_Road(eTileLayer tileLayer, eTileAreaType areaType, string tileType)
        {
            Debug.Log("[SimUser] NewPlanTileGroup:" + areaType);
            if (_simUserMode != eSimUserMode.TileEdit)
            {
                this.ChangeMode(eSimUserMode.TileEdit);
            }

            _editTileAreaType = areaType;
            _editTileType = tileType;
            _currentBackgroundLayer = tileLayer;


            // Each new group gets a fresh ID and copies DefaultAreaBudget as it is at this moment,
            // which the windows set just before calling.
            var netdata = new DcNetData_PlanTileGroup
            {
                PlanTileGroupID = JUniqueID.NewID(),
                TileLayer = tileLayer,
                TileAreaType = areaType,
                TileType = tileType,
                Budget = DcBase.DefaultAreaBudget,
            };
            return MakePlanTileGroup(netdata,false);

        }
        public DcPlanTileGroup NewPlanTileGroup_Building(eTileLayer tileLayer, eTileAreaType areaType, string tileType, int size)
        {
            Debug.Log("[SimUser] NewPlanTileGroup:" + areaType);
            if (_simUserMode != eSimUserMode.TileEdit)
            {
                this.ChangeMode(eSimUserMode.TileEdit);
            }

            _editTileAreaType = areaType;
            _editTileType = tileType;
            _currentBackgroundLayer = tileLayer;


            var netdata = new DcNetData_PlanTileGroup
            {
                PlanTileGroupID = JUniqueID.NewID(),
                TileLayer = tileLayer,
                TileAreaType = areaType,
                TileType = tileType,
                Budget = DcBase.DefaultAreaBudget,
            };
            var group = MakePlanTileGroup(netdata, false);
            // Footprint edge length in cells, read by the TileEdit box drawing and by the
            // placement on release.
            buildsize = size;
            return group;
            
        }

        public DcSimCharacter MakeSimCharacter(long planTileGroupId, string simChterType, Vector3 position, float rotY, eNetRole netRole, DcfsUser serverUser)
        {
            Debug.Log("[MakeSimCharacter]" + simChterType);
            var planTileGroup = Background.FindPlanTileGroup(planTileGroupId);
            if (null != planTileGroup)
            {
                // Returns null when the group ID is unknown.
                return planTileGroup.Staff(simChterType, position, rotY, netRole, serverUser);
            }
            return null;
        }


        public DcSimCharacter MakeSimCharacter(long planTileGroupId, DcNetData_SimCharacter netdata, eNetRole netRole)
        {
            Debug.Log("[MakeSimCharacter]" + netdata.SimCharterType);
            var planTileGroup = Background.FindPlanTileGroup(planTileGroupId);
            if (null != planTileGroup)
            {
                return planTileGroup.Staff(netdata, netRole);
            }
            return null;
        }



        public void ConstructTile(eTileLayer tileLayer, Vector2Int tilePos, int tileAssetId)
        {
            DcPlanTile tile = Background.FindPlanTile(tileLayer, tilePos);
            if (null != tile)
            {
                // Nothing happens when no plan tile exists at that layer and position.
                tile.ConstructTileComplete(tileAssetId);
            }
        }

        public void DeletePlanTileGroup(long plangroupid)
        {
            Background.RemovePlaneTileGroup(plangroupid);
        }

        protected void updateMode_TileEdit()
        {
            DrawTileBoundingBox();
            DcBackground bgobj = Background;
            if (Input.GetMouseButton(0) && bgobj.CurrentPlanTileGroup != null)
            {
                if (bgobj.PickPosition(Input.mousePosition, out Vector3 destpos))
                {

                    destpos.x += (DcBase.TileSize / 2);
                    destpos.z += (DcBase.TileSize / 2);
                    var pos = DcBase.ToTilePosition(destpos);
                    // Keeps the last successful pick; if a pick misses, the previous cell stays in
                    // use.
                    nowpickpos = pos;


                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Places the building at the last picked cell with buildsize, confirms the group
                // and sets Normal directly, skipping ChangeMode and its log.
                bgobj.CurrentPlanTileGroup.AddPlanTile_ByAsset(nowpickpos, buildsize, true);
                bgobj.ConfirmCurrentPlanTileGroup(true);
                _simUserMode = eSimUserMode.Normal;
            }
            else if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Delete))
            {
            }
        }

        /// <summary>
        /// (0,0) until the first pick.
        /// </summary>
        private Vector2Int nowpickpos;
        private int buildsize;

        /// <summary>
        /// Outlines the buildsize x buildsize cells from the tile under the pointer, where releasing
        /// the button places the building.
        /// </summary>
        public void DrawTileBoundingBox()
        {
            // Flat box buildsize tiles wide on each side; e.g. buildsize 2 with tile size s gives
            // a 2s × 2s box centred s past the picked cell's world position, covering two cells in
            // x and z.
            Vector3 size = new Vector3(buildsize * DcBase.TileSize, 0f, buildsize * DcBase.TileSize);
            Drawing.Draw.ingame.WireBox(new Bounds(DcBase.ToWorldPosition(nowpickpos) + size / 2, size));
        }
        public void UpdateTileBoundingBox()
        {
            
        }

        protected void updateMode_Staffing()
        {
            if (Input.GetMouseButtonUp(0))
            {
                var tile = Background.PickPlanTile(Input.mousePosition);
                if (null != tile)
                {
                    // Always requests "Worker_01" through the clicked tile's group; the mode stays
                    // Staffing so further clicks add more.
                    tile.Group.NetSend_Staff("Worker_01", tile.Position);
                }
            }
        }

        public void ChangeUserModeNormal()
        {
            // Unlike ChangeMode, this sets the field without logging.
            _simUserMode = eSimUserMode.Normal;
        }
    }
}
