/*
 * Handles a player avatar's movement and its world-editing actions. Update records jump key edges
 * every rendered frame, and FixedUpdate, while the avatar is not kinematic, runs ControllerUpdate.
 * ControllerUpdate checks the ground, advances the Grounded/Sliding/Falling/Rising/Jumping state
 * machine, updates momentum, starts jumps and hands the combined velocity to the mover. _momentum
 * is kept in local space when UseLocalMomentum is set, so each method that changes it converts it
 * to world space first and back afterwards. TouchInputAsync acts on the tile under the pointer and
 * UserInputAsync on the tile ahead of the avatar: they toggle water, lift, lower or repaint land,
 * place buildings, plants or animals, or switch the weather display.
 */
using UnityEngine;
using System.Threading.Tasks;
using System.IO;
using Pathfinding;
using CMF;
using System.Linq;

namespace Zensator.Game.DinoEcosystem
{
    /// <summary>
    /// Fields such as _mover, _ceilingDetector, Avatar, OnJump and OnLand are used here without
    /// being declared, so they are inherited from DeAvatarController. Input edges are collected per
    /// frame and consumed per physics step, so both callbacks must stay active for jumping to work.
    /// </summary>
    public class DeAvatarPlayerController : DeAvatarController
	{
        /// <summary>
        /// Grounded and Sliding both count as grounded for IsGrounded. Jumping is entered only
        /// through HandleJumping, and DetermineControllerState falls back to Falling for any state
        /// it does not match.
        /// </summary>
        public enum eControllerState { Grounded, Sliding, Falling, Rising, Jumping};

        /// <summary>
        /// The settings objects are public serializable instances, so their default values can be
        /// overridden per object in the Unity inspector.
        /// </summary>
        public NMovementSetting MovementSetting = new NMovementSetting();
        public NJumpSetting JumpSetting = new NJumpSetting();
        public NItemSetting ItemSetting = new NItemSetting();
        public NExtinguisherSetting ExtinguisherSetting = new NExtinguisherSetting();

        /// <summary>
        /// Can be null; CalculateMovementDirection then yields zero and IsJumpKeyPressed yields
        /// false, so the avatar still falls and slides but cannot steer or jump.
        /// </summary>
        protected DePlayerInput _playerInput;
        /// <summary>
        /// Starts as Falling, so the avatar becomes Grounded only after the first physics step
        /// finds ground through the mover.
        /// </summary>
        protected eControllerState _currentControllerState = eControllerState.Falling;
        /// <summary>
        /// Stored in local space when MovementSetting.UseLocalMomentum is true and in world space
        /// otherwise; outside code should use GetMomentum, AddMomentum and SetMomentum so the
        /// conversion is applied.
        /// </summary>
        protected Vector3 _momentum = Vector3.zero;
        /// <summary>
        /// Written at the end of ControllerUpdate and returned by GetVelocity, so readers see the
        /// previous physics step's value.
        /// </summary>
        protected Vector3 _savedVelocity = Vector3.zero; 
        /// <summary>
        /// Input-driven velocity from the last physics step; OnGroundContactLost reads it through
        /// GetMovementVelocity to carry walking speed into the air.
        /// </summary>
        protected Vector3 _savedMovementVelocity = Vector3.zero;
        /// <summary>
        /// Set by OnJumpStart and cleared only when HandleJumpKeyInput sees the key go up. Holding
        /// jump through a landing therefore does not start a second jump.
        /// </summary>
        protected bool _jumpInputIsLocked = false;
        /// <summary>
        /// Press and release edges are set in Update and cleared at the end of ControllerUpdate, so
        /// an edge seen in any rendered frame survives until the next physics step reads it.
        /// </summary>
        protected bool _jumpKeyWasPressed = false;
        protected bool _jumpKeyWasLetGo = false;
        /// <summary>
        /// Level state of the jump key from the latest Update. HandleJumping accepts it as well as
        /// the press edge, so holding the key and then releasing the lock is enough.
        /// </summary>
        protected bool _jumpKeyIsPressed = false;
        /// <summary>
        /// Time.time when the current jump began; DetermineControllerState ends the Jumping state
        /// once JumpSetting.JumpDuration has passed since this moment.
        /// </summary>
        protected float _currentJumpStartTime = 0f;

        private eTileLayer _currentTileLayer;

		/// <summary>
		/// Runs base initialization first, then looks up sibling components. _ceilingDetector is
		/// optional, and every later use checks it for null.
		/// </summary>
		public override void Awake()
        {
            base.Awake();

            // Only a missing input component is reported; the controller keeps running without it.
            _playerInput = GetComponent<DePlayerInput>();
            _ceilingDetector = GetComponent<CeilingDetector>();

            //Print a warning if there is no character input script attached to this gameobject
            if (_playerInput == null)
                Debug.LogWarning("No character input script has been attached to this gameobject", gameObject);
        }

        /// <summary>
        /// Each time the component is enabled, the camera found on this object or its children
        /// becomes the dino world scene's main camera, so enabling another player object moves that
        /// reference to its camera.
        /// </summary>
        public void OnEnable()
        {
            DeClientInstance.Scene_DinoWorld.MainCamera = gameObject.GetComponentInChildren<Camera>();
        }

        /// <summary>
        /// Update can run several times between physics steps, or not at all. Sticky edge flags let
        /// a short tap that falls between two FixedUpdate calls still reach HandleJumping.
        /// </summary>
        public void Update()
        {
            //Update input for jumping.
            //A separate method is used for this, since input needs to be handled differently for fixed-update functions.
            HandleJumpKeyInput();
        }

        /// <summary>
        /// All movement physics runs on the fixed step, so the time deltas used in HandleMomentum
        /// are the fixed step length.
        /// </summary>
        void FixedUpdate()
        {
            // While the avatar is kinematic, state and momentum are frozen and the mover receives
            // no new velocity. Jump edges keep building up until the next simulated step.
            if (!Avatar.IsKinematic)
            {
                ControllerUpdate();
            }
        }

        /// <summary>
        /// Resolves the tile under the pointer and applies the action described by dataInfo. It
        /// returns true when something was created, raised or the weather was set, and false
        /// otherwise. Most outcomes also send a progress message named after the land type, asset
        /// or climate. Tile and object creation are awaited, so the result is known only after
        /// those loads finish.
        /// </summary>
        public async Task<bool> TouchInputAsync(DeDataInfo_FieldObject dataInfo)
        {
            var background = DeClientInstance.Background;
            // The ground layer is fetched once up front because it is needed for removing and
            // adding tiles in the water toggle branch.
            var groundTileLayer = background.GetFieldTileLayer(eTileLayer.Ground);

            var mousePosition = Input.mousePosition;
            // With any active touch, the first touch position replaces the mouse position, so on
            // touch devices the first finger decides the target tile.
            if (0 < Input.touchCount)
            {
                mousePosition = Input.GetTouch(0).position;
            }

            // Install types that are not handled fall through to the final return false without
            // side effects.
            switch (dataInfo.InstallType)
            {
                case eInstallType.Terrain:
                    switch (dataInfo.TerrainType)
                    {
                        case eTerrainType.Land:
                            // Water acts as a toggle: a floor tile turns into water, and a water
                            // tile turns back into floor.
                            if(dataInfo.LandType == eLandType.Water)
                            {
                                var groundTile = background.PickTile(mousePosition, eTileLayer.Ground);
                                if(null != groundTile)
                                {
                                    // Only tiles on floor 0 can be toggled; raised tiles are
                                    // ignored and send no progress message.
                                    if(0 == groundTile.Floor)
                                    {
                                        // Captured before the tile is removed, because it decides
                                        // both which replacement tile is created and the return
                                        // value.
                                        var isWaterTile = groundTile.IsWater;
                                        // Tests the tile's own collider box at its world position.
                                        // FirstOrDefault gives null when nothing overlaps, and any
                                        // overlapping field unit blocks the change.
                                        var collisionUnit = DeCollisionDetector.OverlapFieldUnits(DeBase.ToWorldPosition(groundTile.TilePosition) + groundTile.ColliderCenter, 
                                                                                                    groundTile.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();
                                        if(null == collisionUnit)
                                        {
                                            // The old tile is removed before the replacement is
                                            // created, so the layer never holds two tiles at the
                                            // same position.
                                            if (groundTileLayer.RemoveTile(groundTile))
                                            {
                                                // Chooses the opposite tile kind: a water tile is
                                                // replaced by the floor tile entry and a floor tile
                                                // by the water tile entry, at the same tile position
                                                // under the main tile root.
                                                var newTile = await DeFieldTile.CreateTileAsync(DeDataInfoManager.FindFieldObject(isWaterTile ? DeConstant.eFieldObjectKey.FloorTile : DeConstant.eFieldObjectKey.WaterTile),
                                                                                                groundTile.TilePosition, background.Setting.MainTileRoot.transform);
                                                if (groundTileLayer.AddTile(newTile, newTile.TilePosition))
                                                {
                                                    // isWaterTile false means the new tile is water;
                                                    // only then is its collision detector child given a
                                                    // reference to the tile.
                                                    if (isWaterTile == false)
                                                    {
                                                        var controlDetectedTile = newTile.gameObject.GetComponentInChildren<DeFieldTileCollisionDetected>();
                                                        if(null != controlDetectedTile)
                                                        {
                                                            controlDetectedTile.Init(newTile);
                                                        }
                                                    }
                                                    // Rebuilds the A* pathfinding graphs around the new
                                                    // tile so navigation sees whether the cell is now
                                                    // water or floor.
                                                    AstarPath.active.UpdateGraphs(newTile.gameObject);

                                                    NetworkManager.SendToProgress(dataInfo.LandType.ToString());
                                                    // Returns true only when floor became water. Turning
                                                    // water back into floor still counts as handled but
                                                    // returns false.
                                                    return isWaterTile == false;
                                                }
                                            }
                                        }
                                        // Reached on floor 0 when the swap did not complete: a
                                        // unit overlapped the tile, or removing or adding the tile
                                        // failed. Progress is still reported, and the method ends
                                        // by returning false.
                                        NetworkManager.SendToProgress(dataInfo.LandType.ToString());
                                    }
                                }
                            }
                            else
                            {
                                // Any non-water land type either raises a matching tile or
                                // repaints a tile of another type; water tiles are left alone.
                                var groundTile = background.PickTile(mousePosition, eTileLayer.Ground);
                                if (null != groundTile && groundTile.IsWater == false)
                                {
                                    if (0 == groundTile.Floor)
                                    {
                                        // On floor 0, a tile of the same land type is lifted, and
                                        // a tile of a different type has its material changed
                                        // instead.
                                        if(groundTile.LandType == dataInfo.LandType)
                                        {
                                            var collisionUnit = DeCollisionDetector.OverlapFieldUnits(DeBase.ToWorldPosition(groundTile.TilePosition) + groundTile.ColliderCenter,
                                                                                                        groundTile.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();
                                            // Lifting is attempted only when no field unit
                                            // overlaps the tile's collider; a non-null result from
                                            // the awaited LiftUp counts as success.
                                            var isLift = null == collisionUnit;
                                            if (isLift)
                                            {
                                                isLift = null != await groundTile.LiftUp();
                                            }
                                            // A successful lift reports progress and returns right
                                            // away, so the shared progress call further down is
                                            // skipped.
                                            if (isLift)
                                            {
                                                NetworkManager.SendToProgress(dataInfo.LandType.ToString());
                                                return true;
                                            }
                                        }
                                        else
                                        {
                                            // Repainting returns false, but still reports progress
                                            // through the shared call below.
                                            groundTile.ChangeMaterial(dataInfo);
                                        }
                                    }
                                    else if (groundTile.LandType == dataInfo.LandType)
                                    {
                                        groundTile.GetDown();
                                    }
                                    // Runs for every picked non-water tile unless a lift
                                    // succeeded, including failed lifts, repaints, lowerings and
                                    // raised tiles that were not changed.
                                    NetworkManager.SendToProgress(dataInfo.LandType.ToString());
                                }
                            }
                            break;
                        case eTerrainType.Building:
                            {
                                // The asset file name without directory or extension is used as
                                // the progress message when the building is placed.
                                var assetName = System.IO.Path.GetFileNameWithoutExtension(dataInfo.AssetName);
                                var groundTile = background.PickTile(mousePosition, eTileLayer.Ground);
                                if (null != groundTile)
                                {
                                    if (groundTile.IsWater == false)
                                    {
                                        // Spawned at the origin with identity rotation and moved
                                        // only after it passes the checks. A load that yields null
                                        // ends the branch with false.
                                        var newBuildingGameObject = await JAssetManager.InstantiateAsync(dataInfo.AssetName, Vector3.zero, Quaternion.identity,
                                                                                                        background.Setting.PlantRoot.transform, false);
                                        if (null != newBuildingGameObject)
                                        {
                                            var building = newBuildingGameObject.GetComponent<DeBuilding>();
                                            // A prefab without a DeBuilding component cannot be
                                            // placed and is destroyed right away.
                                            if (null == building)
                                            {
                                                Destroy(newBuildingGameObject);
                                            }
                                            else
                                            {
                                                var worldPosition = DeBase.ToWorldPosition(groundTile.TilePosition);

                                                // The overlap test uses the building's collider box
                                                // at the target tile's world position, so larger
                                                // buildings need more free space.
                                                var collisionUnit = DeCollisionDetector.OverlapFieldUnits(worldPosition + building.ColliderCenter, building.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();

                                                // The target tile must also be on the same floor as
                                                // the avatar, so objects cannot be placed on raised
                                                // or lowered tiles relative to the player.
                                                if (null == collisionUnit &&
                                                    groundTile.Floor == Avatar.GroundFloor)
                                                {
                                                    building.Position = worldPosition;
                                                    building.DataInfo = dataInfo;
                                                    building.gameObject.SetActive(true);
                                                    // Buildings change the pathfinding graphs so agents
                                                    // route around them.
                                                    AstarPath.active.UpdateGraphs(building.gameObject);

                                                    NetworkManager.SendToProgress(assetName);
                                                    return true;
                                                }
                                                else
                                                {
                                                    // On a collision or floor mismatch the spawned
                                                    // instance is discarded; this branch reports the
                                                    // full asset name as progress, not the trimmed one.
                                                    Destroy(newBuildingGameObject);
                                                    NetworkManager.SendToProgress(dataInfo.AssetName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // Follows the same pick, spawn, validate and activate sequence as buildings, using
                // a DePlant component; a failed check destroys the instance and sends no progress.
                case eInstallType.Plant:
                    {
                        var assetName = System.IO.Path.GetFileNameWithoutExtension(dataInfo.AssetName);
                        var groundTile = background.PickTile(mousePosition, eTileLayer.Ground);
                        if (null != groundTile)
                        {
                            if (groundTile.IsWater == false)
                            {
                                var newPlantGameObject = await JAssetManager.InstantiateAsync(dataInfo.AssetName, Vector3.zero, Quaternion.identity,
                                                                                                background.Setting.PlantRoot.transform, false);
                                if (null != newPlantGameObject)
                                {
                                    var plant = newPlantGameObject.GetComponent<DePlant>();
                                    if (null == plant)
                                    {
                                        Destroy(newPlantGameObject);
                                    }
                                    else
                                    {
                                        var worldPosition = DeBase.ToWorldPosition(groundTile.TilePosition);

                                        var collisionUnit = DeCollisionDetector.OverlapFieldUnits(worldPosition + plant.ColliderCenter, plant.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();

                                        if(null == collisionUnit &&
                                            groundTile.Floor == Avatar.GroundFloor)
                                        {
                                            plant.Position = worldPosition;
                                            plant.DataInfo = dataInfo;
                                            plant.gameObject.SetActive(true);
                                            AstarPath.active.UpdateGraphs(plant.gameObject);

                                            NetworkManager.SendToProgress(assetName);
                                            return true;
                                        }
                                        else
                                        {
                                            Destroy(newPlantGameObject);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Same sequence as plants, but spawned under the animal root with a DeAnimal
                // component, and the pathfinding graphs are not updated after placement.
                case eInstallType.Animal:
                    {
                        var assetName = System.IO.Path.GetFileNameWithoutExtension(dataInfo.AssetName);
                        var groundTile = background.PickTile(mousePosition, eTileLayer.Ground);
                        if (null != groundTile)
                        {
                            if (groundTile.IsWater == false)
                            {
                                var newAnimalGameObject = await JAssetManager.InstantiateAsync(dataInfo.AssetName, Vector3.zero, Quaternion.identity,
                                                                                                background.Setting.AnimalRoot.transform, false);
                                if(null != newAnimalGameObject)
                                {
                                    var animal = newAnimalGameObject.GetComponent<DeAnimal>();
                                    if (null == animal)
                                    {
                                        Destroy(newAnimalGameObject);
                                    }
                                    else
                                    {
                                        var worldPosition = DeBase.ToWorldPosition(groundTile.TilePosition);

                                        var collisionUnit = DeCollisionDetector.OverlapFieldUnits(worldPosition + animal.ColliderCenter, animal.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();

                                        if (null == collisionUnit &&
                                            groundTile.Floor == Avatar.GroundFloor)
                                        {
                                            animal.Position = worldPosition;
                                            animal.DataInfo = dataInfo;
                                            animal.gameObject.SetActive(true);

                                            NetworkManager.SendToProgress(assetName);
                                            return true;
                                        }
                                        else
                                        {
                                            Destroy(newAnimalGameObject);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Each weather case sets the description text with a random temperature, shows one
                // of the three WeatherGOs and turns the Rain and Snow roots on or off; climate
                // types not listed fall through to false.
                case eInstallType.Climate:
                    {
                        switch (dataInfo.ClimateType)
                        {
                            case eClimateType.SunRise:
                                // The integer Random.Range excludes its upper bound, so this shows
                                // a value from 25 to 34; index 0 of WeatherGOs belongs to this
                                // weather.
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherDescText.text = "맑음 / " + Random.Range(25, 35).ToString() + "℃";
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[0].SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[1].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[2].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Rain.SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Snow.SetActive(false);
                                NetworkManager.SendToProgress(dataInfo.ClimateType.ToString());
                                return true;
                            case eClimateType.Snow:
                                // A minus sign is put in front of a value from 1 to 9, so the
                                // shown temperature is from -1 to -9; index 2 and the Snow root
                                // are enabled.
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherDescText.text = "눈 내림 / -" + Random.Range(1, 10).ToString() + "℃";
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[0].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[1].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[2].SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Rain.SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Snow.SetActive(true);
                                NetworkManager.SendToProgress(dataInfo.ClimateType.ToString());
                                return true;
                            case eClimateType.Rain:
                                // Shows a value from 7 to 13; index 1 and the Rain root are
                                // enabled.
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherDescText.text = "비 내림 / " + Random.Range(7,14).ToString() + "℃";
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[0].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[1].SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[2].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Rain.SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Snow.SetActive(false);
                                NetworkManager.SendToProgress(dataInfo.ClimateType.ToString());
                                return true;
                        }
                    }
                    break;
            }

            // Reached for unhandled install or climate types and for every placement or tile
            // change that did not succeed.
            return false;
        }

        /// <summary>
        /// Performs the same actions as TouchInputAsync, but aims at the cell in front of the
        /// avatar from GetForwardTilePosition and sends no progress messages. Most branches act
        /// only when that cell is empty and then work on the tile one cell below it, the ground
        /// under the spot ahead.
        /// </summary>
        public async Task<bool> UserInputAsync(DeDataInfo_FieldObject dataInfo)
        {
            var background = DeClientInstance.Background;
            var groundTileLayer = background.GetFieldTileLayer(eTileLayer.Ground);

            switch (dataInfo.InstallType)
            {
                case eInstallType.Terrain:
                    switch (dataInfo.TerrainType)
                    {
                        case eTerrainType.Land:
                            if (dataInfo.LandType == eLandType.Water)
                            {
                                // A tile occupying the forward cell itself blocks the water
                                // toggle; otherwise the tile directly below that cell is used.
                                var frontTilePosition = GetForwardTilePosition();
                                var groundTile = groundTileLayer.GetTile(frontTilePosition);
                                if (null == groundTile)
                                {
                                    groundTile = groundTileLayer.GetTile(frontTilePosition + Vector3Int.down);
                                    if(null != groundTile)
                                    {
                                        // As with touch input, only floor-0 tiles are toggled.
                                        if(0 == groundTile.Floor)
                                        {
                                            var isWaterTile = groundTile.IsWater;
                                            var collisionUnit = DeCollisionDetector.OverlapFieldUnits(DeBase.ToWorldPosition(groundTile.TilePosition) + groundTile.ColliderCenter,
                                                                                                        groundTile.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();
                                            if (null == collisionUnit)
                                            {
                                                if (groundTileLayer.RemoveTile(groundTile))
                                                {
                                                    // The replacement goes to the forward cell shifted
                                                    // down one, the same position the removed tile was
                                                    // read from.
                                                    var newTile = await DeFieldTile.CreateTileAsync(DeDataInfoManager.FindFieldObject(isWaterTile ? DeConstant.eFieldObjectKey.FloorTile : DeConstant.eFieldObjectKey.WaterTile),
                                                                                                    frontTilePosition + Vector3Int.down, background.Setting.MainTileRoot.transform);
                                                    if (groundTileLayer.AddTile(newTile, newTile.TilePosition))
                                                    {
                                                        if (isWaterTile == false)
                                                        {
                                                            var controlDetectedTile = newTile.gameObject.GetComponentInChildren<DeFieldTileCollisionDetected>();
                                                            if (null != controlDetectedTile)
                                                            {
                                                                controlDetectedTile.Init(newTile);
                                                            }
                                                        }
                                                        AstarPath.active.UpdateGraphs(newTile.gameObject);

                                                        // Same rule as the touch path: true only when the
                                                        // new tile is water, so turning water back into
                                                        // floor returns false.
                                                        return isWaterTile == false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var frontTilePosition = GetForwardTilePosition();
                                // When a tile fills the forward cell, it is lowered if its land
                                // type matches; otherwise the tile below an empty forward cell is
                                // checked for lifting or repainting.
                                var groundTile = groundTileLayer.GetTile(frontTilePosition);
                                if (null == groundTile)
                                {
                                    groundTile = groundTileLayer.GetTile(frontTilePosition + Vector3Int.down);
                                    if (null != groundTile)
                                    {
                                        if (groundTile.IsWater == false)
                                        {
                                            // Unlike the touch path, the land type is checked
                                            // before the floor, so a matching tile is lifted from
                                            // any floor, while repainting needs floor 0.
                                            if (groundTile.LandType == dataInfo.LandType)
                                            {
                                                var collisionUnit = DeCollisionDetector.OverlapFieldUnits(DeBase.ToWorldPosition(groundTile.TilePosition) + groundTile.ColliderCenter,
                                                                                                            groundTile.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();
                                                // The lift needs no overlapping unit and a non-null
                                                // result from the awaited LiftUp; a failed lift
                                                // returns false.
                                                var isLift = null == collisionUnit;
                                                if (isLift)
                                                {
                                                    isLift = null != await groundTile.LiftUp();
                                                }
                                                if (isLift)
                                                {
                                                    return true;
                                                }
                                            }
                                            else if (0 == groundTile.Floor)
                                            {
                                                // Repainting does not count as success, so the
                                                // method still returns false.
                                                groundTile.ChangeMaterial(dataInfo);
                                            }
                                        }
                                    }
                                }
                                else if (groundTile.LandType == dataInfo.LandType)
                                {
                                    groundTile.GetDown();
                                }
                            }
                            break;
                        case eTerrainType.Building:
                            {
                                // An occupied forward cell prevents placement; the object sits on
                                // the tile one cell below it.
                                var frontTilePosition = GetForwardTilePosition();
                                var groundTile = groundTileLayer.GetTile(frontTilePosition);
                                if (null == groundTile)
                                {
                                    groundTile = groundTileLayer.GetTile(frontTilePosition + Vector3Int.down);
                                    if (null != groundTile)
                                    {
                                        if (groundTile.IsWater == false)
                                        {
                                            var newBuildingGameObject = await JAssetManager.InstantiateAsync(dataInfo.AssetName, Vector3.zero, Quaternion.identity,
                                                                                                            background.Setting.PlantRoot.transform, false);
                                            if (null != newBuildingGameObject)
                                            {
                                                var building = newBuildingGameObject.GetComponent<DeBuilding>();
                                                if (null == building)
                                                {
                                                    Destroy(newBuildingGameObject);
                                                }
                                                else
                                                {
                                                    // The same collision and same-floor checks as the
                                                    // touch path decide placement; a rejected instance
                                                    // is destroyed.
                                                    var worldPosition = DeBase.ToWorldPosition(groundTile.TilePosition);

                                                    var collisionUnit = DeCollisionDetector.OverlapFieldUnits(worldPosition + building.ColliderCenter, building.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();

                                                    if (null == collisionUnit &&
                                                        groundTile.Floor == Avatar.GroundFloor)
                                                    {
                                                        building.Position = worldPosition;
                                                        building.DataInfo = dataInfo;
                                                        building.gameObject.SetActive(true);
                                                        // Building placement updates pathfinding; the animal
                                                        // branch below does not.
                                                        AstarPath.active.UpdateGraphs(building.gameObject);

                                                        return true;
                                                    }
                                                    else
                                                    {
                                                        Destroy(newBuildingGameObject);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case eInstallType.Plant:
                    {
                        // Plant placement repeats the building flow with a DePlant component under
                        // the plant root.
                        var frontTilePosition = GetForwardTilePosition();
                        var groundTile = groundTileLayer.GetTile(frontTilePosition);
                        if (null == groundTile)
                        {
                            groundTile = groundTileLayer.GetTile(frontTilePosition + Vector3Int.down);
                            if (null != groundTile)
                            {
                                if (groundTile.IsWater == false)
                                {
                                    var newPlantGameObject = await JAssetManager.InstantiateAsync(dataInfo.AssetName, Vector3.zero, Quaternion.identity,
                                                                                                    background.Setting.PlantRoot.transform, false);
                                    if (null != newPlantGameObject)
                                    {
                                        var plant = newPlantGameObject.GetComponent<DePlant>();
                                        if (null == plant)
                                        {
                                            Destroy(newPlantGameObject);
                                        }
                                        else
                                        {
                                            var worldPosition = DeBase.ToWorldPosition(groundTile.TilePosition);

                                            var collisionUnit = DeCollisionDetector.OverlapFieldUnits(worldPosition + plant.ColliderCenter, plant.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();

                                            if (null == collisionUnit &&
                                                groundTile.Floor == Avatar.GroundFloor)
                                            {
                                                plant.Position = worldPosition;
                                                plant.DataInfo = dataInfo;
                                                plant.gameObject.SetActive(true);
                                                AstarPath.active.UpdateGraphs(plant.gameObject);

                                                return true;
                                            }
                                            else
                                            {
                                                Destroy(newPlantGameObject);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case eInstallType.Animal:
                    {
                        // Animal placement repeats the flow under the animal root, without a graph
                        // update.
                        var frontTilePosition = GetForwardTilePosition();
                        var groundTile = groundTileLayer.GetTile(frontTilePosition);
                        if (null == groundTile)
                        {
                            groundTile = groundTileLayer.GetTile(frontTilePosition + Vector3Int.down);
                            if (null != groundTile)
                            {
                                if (groundTile.IsWater == false)
                                {
                                    var newAnimalGameObject = await JAssetManager.InstantiateAsync(dataInfo.AssetName, Vector3.zero, Quaternion.identity,
                                                                                                    background.Setting.AnimalRoot.transform, false);
                                    if (null != newAnimalGameObject)
                                    {
                                        var animal = newAnimalGameObject.GetComponent<DeAnimal>();
                                        if (null == animal)
                                        {
                                            Destroy(newAnimalGameObject);
                                        }
                                        else
                                        {
                                            var worldPosition = DeBase.ToWorldPosition(groundTile.TilePosition);

                                            var collisionUnit = DeCollisionDetector.OverlapFieldUnits(worldPosition + animal.ColliderCenter, animal.ColliderSize, Quaternion.identity, Avatar).FirstOrDefault();

                                            if (null == collisionUnit &&
                                                groundTile.Floor == Avatar.GroundFloor)
                                            {
                                                animal.Position = worldPosition;
                                                animal.DataInfo = dataInfo;
                                                animal.gameObject.SetActive(true);

                                                return true;
                                            }
                                            else
                                            {
                                                Destroy(newAnimalGameObject);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // The weather cases match the touch path, including the temperature ranges, but
                // send no progress message.
                case eInstallType.Climate:
                    {
                        switch (dataInfo.ClimateType)
                        {
                            case eClimateType.SunRise:
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherDescText.text = "맑음 / " + Random.Range(25, 35).ToString() + "℃";
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[0].SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[1].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[2].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Rain.SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Snow.SetActive(false);
                                return true;
                            case eClimateType.Snow:
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherDescText.text = "눈 내림 / -" + Random.Range(1, 10).ToString() + "℃";
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[0].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[1].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[2].SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Rain.SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Snow.SetActive(true);
                                return true;
                            case eClimateType.Rain:
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherDescText.text = "비 내림 / " + Random.Range(7, 14).ToString() + "℃";
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[0].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[1].SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.WeatherGOs[2].SetActive(false);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Rain.SetActive(true);
                                DeRoot.Instance.Scene_DinoWorld.Setting.Window_Main.Setting.Snow.SetActive(false);
                                return true;
                        }
                    }
                    break;
            }

            // Reached for unhandled types, blocked forward cells, and every failed or non-counting
            // change.
            return false;
        }
        /// <summary>
        /// Chooses the tile just past the avatar's collider edge in the direction the model faces.
        /// The model's forward axis moves the start point to the collider face on any axis whose
        /// component is beyond ±0.2, and the point is then pushed 0.97 tiles forward.
        /// </summary>
        public Vector3Int GetForwardTilePosition()
        {
            var forward = MovementSetting.ModelRoot.forward;
            var offsetGround = Vector3.zero;
            var halfSize = Avatar.ColliderSize * 0.5f;
            // The 0.2 dead zone stops a small sideways component from shifting the start point to
            // a side face. Example: facing (1,0,0) with a collider 1 wide and TileSize 1 gives
            // center + (0.5 + 0.97, 0, 0), a point 1.47 units ahead, before conversion to a tile.
            if(0.2f < forward.x)
            {
                offsetGround.x = halfSize.x;
            }
            else if(forward.x < -0.2f)
            {
                offsetGround.x = -halfSize.x;
            }

            if (0.2f < forward.z)
            {
                offsetGround.z = halfSize.z;
            }
            else if (forward.z < -0.2f)
            {
                offsetGround.z = -halfSize.z;
            }

            // Slightly less than a full tile, so the point stays inside the next cell rather than
            // reaching the cell after it.
            var distance = 0.97f * DeBase.TileSize;
            var tilePosition = DeBase.ToTilePosition(Avatar.CenterPosition + offsetGround + distance* forward);

            return tilePosition;
        }

        /// <summary>
        /// Returns a world-space point 1.5 units ahead of Avatar.Position along the model's forward
        /// axis, without snapping to tiles.
        /// </summary>
        public Vector3 GetForwardPosition()
        {
            var distance = 1.5f;
            var tilePosition = Avatar.Position + MovementSetting.ModelRoot.forward* distance;

            return tilePosition;
        }

        /// <summary>
        /// The order is required: ground detection feeds DetermineControllerState, the new state
        /// decides how HandleMomentum treats gravity and friction, and HandleJumping runs last, so
        /// a jump adds its speed now but gets the Jumping override in later steps.
        /// </summary>
        void ControllerUpdate()
        {
            //Check if mover is grounded
            _mover.CheckForGround();

            //Check for potential ground-contact state transitions
            _currentControllerState = DetermineControllerState();

            //Handle momentum
            HandleMomentum();

            //Handle jumping
            HandleJumping();

            //Calculate movement velocity
            Vector3 _velocity = Vector3.zero;
            // Input drives velocity directly only while Grounded. In every other state, including
            // Sliding, input reaches the avatar only through the momentum steering in
            // HandleMomentum.
            if (_currentControllerState == eControllerState.Grounded)
                _velocity = CalculateMovementVelocity();

            //Set mover velocity
            Vector3 _worldMomentum = _momentum;
            // Converts local momentum to world space for this sum only; the stored _momentum stays
            // local.
            if (MovementSetting.UseLocalMomentum) _worldMomentum = transform.localToWorldMatrix * _momentum;
            _velocity += _worldMomentum;


            // Passes true while Grounded or Sliding, so the mover's extended sensor range follows
            // ground contact as the state machine sees it.
            _mover.SetExtendSensorRange(IsGrounded());
            _mover.SetVelocity(_velocity);

            //store velocity for next frame
            _savedVelocity = _velocity;
            // Recomputed from input in every state, so at the moment ground contact is lost
            // OnGroundContactLost sees the speed the player is currently asking for.
            _savedMovementVelocity = CalculateMovementVelocity();

            //Reset jump key booleans
            _jumpKeyWasLetGo = false;
            // Clearing the edges here means each press or release is used in exactly one physics
            // step.
            _jumpKeyWasPressed = false;

            //Reset ceiling detector, if one is attached to this gameobject
            if (_ceilingDetector != null)
                _ceilingDetector.ResetFlags();
        }

        /// <summary>
        /// Calculate and return movement direction based on player input
        /// </summary>
        protected virtual Vector3 CalculateMovementDirection()
        {
            //If no character input script is attached to this object, return
            if (_playerInput == null)
                return Vector3.zero;

            // The result is a direction scaled by input strength, with its length limited to 1,
            // not a speed.
            Vector3 _velocity = Vector3.zero;

            // Without a camera the avatar's own right and forward axes are used; with one, the
            // camera axes are flattened onto the plane at right angles to transform.up and
            // normalized, so a tilted camera does not slow movement.
            if (MovementSetting.CameraTransform == null)
            {
                _velocity += transform.right * _playerInput.GetHorizontalMovementInput();
                _velocity += transform.forward * _playerInput.GetVerticalMovementInput();
            }
            else
            {
                //Calculate local movement direction
                _velocity += Vector3.ProjectOnPlane(MovementSetting.CameraTransform.right, transform.up).normalized * _playerInput.GetHorizontalMovementInput();
                _velocity += Vector3.ProjectOnPlane(MovementSetting.CameraTransform.forward, transform.up).normalized * _playerInput.GetVerticalMovementInput();
            }

            // Stops diagonal input from being faster: (1,1) has length about 1.414 and is cut to
            // 1, while partial analog input below 1 keeps its size.
            if (_velocity.magnitude > 1f)
                _velocity.Normalize();
            return _velocity;
        }

        /// <summary>
        /// Calculates and returns current movement velocity.
        /// </summary>
        /// <returns></returns>
        protected virtual Vector3 CalculateMovementVelocity()
        {
            // With the default speed of 7, full input gives 7 units per second and half input 3.5.
            return CalculateMovementDirection() * MovementSetting.MovementSpeed;
        }

        /// <summary>
        /// Returns current controller state, based on current momentum and whether the character is grounded (or not).
        /// </summary>
        eControllerState DetermineControllerState()
        {
            //Check if vertical momentum is pointing upwards
            bool _isRisingOrFalling = IsRisingOrFalling() && VectorMath.GetDotProduct(GetMomentum(), transform.up) > 0f;

            //Check if controller is sliding
            bool _isSliding = _mover.IsGrounded() && IsGroundTooSteep();

            //Grounded
            if(_currentControllerState == eControllerState.Grounded)
            {
                // From Grounded, upward momentum has priority over losing ground, and losing
                // ground over sliding. Each exit calls OnGroundContactLost so walking velocity is
                // carried into momentum.
                if (_isRisingOrFalling)
                {
                    OnGroundContactLost();
                    return eControllerState.Rising;
                }
                else if (!_mover.IsGrounded())
                {
                    OnGroundContactLost();
                    return eControllerState.Falling;
                }
                else if (_isSliding)
                {
                    OnGroundContactLost();
                    return eControllerState.Sliding;
                }

                // Grounded with no upward momentum and a slope within the limit keeps the state.
                return eControllerState.Grounded;
            }

            //Falling
            if(_currentControllerState == eControllerState.Falling)
            {
                // From Falling there is no ground-lost callback, since contact was already lost;
                // landing on a walkable slope calls OnGroundContactRegained.
                if (_isRisingOrFalling)
                    return eControllerState.Rising;
                else if (_mover.IsGrounded() && !_isSliding)
                {
                    OnGroundContactRegained();
                    return eControllerState.Grounded;
                }
                else if (_isSliding)
                    return eControllerState.Sliding;

                // Keeps falling while airborne with no upward momentum.
                return eControllerState.Falling;
            }

            //Sliding
            if (_currentControllerState == eControllerState.Sliding)
            {
                // Sliding counts as grounded, so leaving it by rising or falling calls
                // OnGroundContactLost just as leaving Grounded does.
                if (_isRisingOrFalling)
                {
                    OnGroundContactLost();
                    return eControllerState.Rising;
                }
                else if (!_mover.IsGrounded())
                {
                    OnGroundContactLost();
                    return eControllerState.Falling;
                }
                else if (_mover.IsGrounded() && !_isSliding)
                {
                    // A slope that becomes walkable turns the slide into Grounded and fires the
                    // land event.
                    OnGroundContactRegained();
                    return eControllerState.Grounded;
                }

                return eControllerState.Sliding;
            }

            //Rising
            if (_currentControllerState == eControllerState.Rising)
            {
                // Rising ends once vertical momentum stops pointing up; the ground and slope
                // checks then pick Grounded, Sliding or Falling.
                if (!_isRisingOrFalling)
                {
                    if (_mover.IsGrounded() && !_isSliding)
                    {
                        OnGroundContactRegained();
                        return eControllerState.Grounded;
                    }
                    else if (_isSliding)
                        return eControllerState.Sliding;
                    else if (!_mover.IsGrounded())
                        return eControllerState.Falling;
                }
                else if (_ceilingDetector != null)
                {
                    // A ceiling hit while rising removes the upward momentum and switches to
                    // Falling.
                    if (_ceilingDetector.HitCeiling())
                    {
                        OnCeilingContact();
                        return eControllerState.Falling;
                    }
                }

                // Still rising, or no longer rising but matched by none of the checks, which keeps
                // Rising for this step.
                return eControllerState.Rising;
            }

            //Jumping
            if(_currentControllerState == eControllerState.Jumping)
            {
                // Jumping lasts at most JumpDuration. Example: a jump started at 10.00 s with
                // duration 0.2 becomes Rising at a step where Time.time is 10.25, because 0.25 >
                // 0.2.
                if (Time.time - _currentJumpStartTime > JumpSetting.JumpDuration)
                {
                    return eControllerState.Rising;
                }
                else if(_jumpKeyWasLetGo)
                {
                    return eControllerState.Rising;
                }
                else if (_ceilingDetector != null)
                {
                    // Releasing the key before this point ends the jump early, giving a lower
                    // jump; a ceiling hit ends it and cancels upward momentum.
                    if (_ceilingDetector.HitCeiling())
                    {
                        OnCeilingContact();
                        return eControllerState.Falling;
                    }
                }
                // Inside the jump window, with the key held and no ceiling hit, vertical momentum
                // keeps the constant JumpSpeed.
                return eControllerState.Jumping;
            }

            // Fallback for any state value not matched above.
            return eControllerState.Falling;
        }

        /// <summary>
        /// Handle jumping
        /// </summary>
        void HandleJumping()
        {
            // Jumps can start only from Grounded, so no jump begins while sliding, rising or
            // falling.
            if (_currentControllerState == eControllerState.Grounded)
            {
                // Either the held key or a press edge since the last step is accepted; the lock
                // makes a held key jump only once per press.
                if (_jumpKeyIsPressed || _jumpKeyWasPressed)
                {
                    if (!_jumpInputIsLocked)
                    {
                        //Call events
                        OnGroundContactLost();
                        // Ground contact is dropped first so walking velocity joins momentum
                        // before JumpSpeed is added.
                        OnJumpStart();

                        // Replaces the state DetermineControllerState produced this step; the
                        // Jumping vertical override in HandleMomentum applies from the next step
                        // on.
                        _currentControllerState = eControllerState.Jumping;
                    }
                }
            }
        }

        /// <summary>
        /// Handle jump key input
        /// </summary>
        void HandleJumpKeyInput()
        {
            // Compares the new key level with the one stored in the last Update to find the press
            // and release edges.
            bool _newJumpKeyPressedState = IsJumpKeyPressed();

            // Up to down sets the press edge.
            if (_jumpKeyIsPressed == false)
            {
                if (_newJumpKeyPressedState == true)
                    _jumpKeyWasPressed = true;
            }

            // Down to up sets the release edge and unlocks jumping, so the next press can jump
            // again.
            if (_jumpKeyIsPressed == true)
            {
                if (_newJumpKeyPressedState == false)
                {
                    _jumpKeyWasLetGo = true;
                    _jumpInputIsLocked = false;
                }
            }

            // Stored as the level state for the next edge comparison and for HandleJumping.
            _jumpKeyIsPressed = _newJumpKeyPressedState;
        }

        /// <summary>
        /// Returns the state of the character jump input.
        /// </summary>
        protected virtual bool IsJumpKeyPressed()
        {
            //If no character input script is attached to this object, return
            if (_playerInput == null)
                return false;

            // Forwards to the input component; subclasses can override this to provide jump input
            // another way.
            return _playerInput.IsJumpKeyPressed();
        }

        /// <summary>
        /// Handle character momentum
        /// </summary>
		void HandleMomentum()
        {
            //Local momentum re-localization
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.localToWorldMatrix * _momentum;

            //Split momentum into vertical and horizontal components
            Vector3 _verticalMomentum = Vector3.zero;
            // Splitting the momentum lets gravity, the jump override and ground clamping act only
            // on the component along transform.up, while friction and air steering act on the
            // rest.
            Vector3 _horizontalMomentum = Vector3.zero;
            // Skips extracting components from a zero vector.
            if (_momentum != Vector3.zero)
            {
                // Vertical is the projection onto transform.up, and horizontal is what remains, so
                // the two add back to the full momentum.
                _verticalMomentum = VectorMath.ExtractDotVector(_momentum, transform.up);
                _horizontalMomentum = _momentum - _verticalMomentum;
            }

            //Add gravity to vertical momentum
            _verticalMomentum -= transform.up * JumpSetting.Gravity * Time.deltaTime;

            //Remove any downwards momentum if grounded
            if (_currentControllerState == eControllerState.Grounded && VectorMath.GetDotProduct(_verticalMomentum, transform.up) < 0f)
                _verticalMomentum = Vector3.zero;

            //Manipulate momentum to steer controller in the air (if controller is not grounded or sliding)
            if (!IsGrounded())
            {
                // Air steering applies only when neither Grounded nor Sliding.
                Vector3 _movementVelocity = CalculateMovementVelocity();

                //If controller has received additional momentum from somewhere else
                if (_horizontalMomentum.magnitude > MovementSetting.MovementSpeed)
                {
                    //Prevent unwanted accumulation of speed in the direction of the current momentum
                    if (VectorMath.GetDotProduct(_movementVelocity, _horizontalMomentum.normalized) > 0f)
                        _movementVelocity = VectorMath.RemoveDotVector(_movementVelocity, _horizontalMomentum.normalized);

                    //Lower air control slightly with a multiplier to add some 'weight' to any momentum applied to the controller
                    float _airControlMultiplier = 0.25f;
                    // Above walking speed, input in the same direction as the momentum is removed
                    // so the player cannot build more speed, and the remaining steering is scaled
                    // down. Example: input 7, AirControlRate 2, factor 0.25 and step 0.02 add 0.07
                    // per step.
                    _horizontalMomentum += _movementVelocity * Time.deltaTime * JumpSetting.AirControlRate * _airControlMultiplier;
                }
                //If controller has not received additional momentum
                else
                {
                    //Clamp _horizontal velocity to prevent accumulation of speed.
                    _horizontalMomentum += _movementVelocity * Time.deltaTime * JumpSetting.AirControlRate;
                    // At normal speed, steering adds input × step × AirControlRate (7 × 0.02 × 2 =
                    // 0.28 per step), and the result is clamped to MovementSpeed so air speed
                    // cannot go above walking speed.
                    _horizontalMomentum = Vector3.ClampMagnitude(_horizontalMomentum, MovementSetting.MovementSpeed);
                }
            }

            //Steer controller on slopes
            if (_currentControllerState == eControllerState.Sliding)
            {
                //Calculate vector pointing away from slope
                Vector3 _pointDownVector = Vector3.ProjectOnPlane(_mover.GetGroundNormal(), transform.up).normalized;

                //Calculate movement velocity
                Vector3 _slopeMovementVelocity = CalculateMovementVelocity();
                //Remove all velocity that is pointing away from the slope
                _slopeMovementVelocity = VectorMath.RemoveDotVector(_slopeMovementVelocity, _pointDownVector);
                //Add movement velocity to momentum
                _horizontalMomentum += _slopeMovementVelocity * Time.fixedDeltaTime;
            }

            //Apply friction and steering
            if (_currentControllerState == eControllerState.Grounded)
            {
                //Apply friction
                _horizontalMomentum = VectorMath.IncrementVectorTowardTargetVector(_horizontalMomentum, MovementSetting.GroundFriction, Time.deltaTime, Vector3.zero);
            }
            else
            {
                //Apply air friction
                _horizontalMomentum = VectorMath.IncrementVectorTowardTargetVector(_horizontalMomentum, JumpSetting.AirFriction, Time.deltaTime, Vector3.zero);
            }

            //Re-Combine vertical and horizontal momentum
            _momentum = _horizontalMomentum + _verticalMomentum;

            //Handle sliding
            if (_currentControllerState == eControllerState.Sliding)
            {
                //Project momentum onto collision surface
                _momentum = Vector3.ProjectOnPlane(_momentum, _mover.GetGroundNormal());

                //Remove any upwards momentum when sliding
                if (VectorMath.GetDotProduct(_momentum, transform.up) > 0f)
                    _momentum = VectorMath.RemoveDotVector(_momentum, transform.up);

                //Apply additional slide gravity
                Vector3 _slideDirection = Vector3.ProjectOnPlane(-transform.up, _mover.GetGroundNormal()).normalized;
                // Pushes the avatar down the slope surface by SlideGravity each second, adding to
                // normal gravity. Example: 5 × 0.02 = 0.1 per step.
                _momentum += _slideDirection * MovementSetting.SlideGravity * Time.deltaTime;
            }

            //If controller is jumping, override vertical velocity with jumpSpeed
            if (_currentControllerState == eControllerState.Jumping)
            {
                // While Jumping, the vertical part is replaced instead of added to, so gravity has
                // no effect and upward speed stays at JumpSpeed until the state ends.
                _momentum = VectorMath.RemoveDotVector(_momentum, transform.up);
                _momentum += transform.up * JumpSetting.JumpSpeed;
            }

            // Converts back to local space, keeping _momentum in the space the other methods
            // expect.
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.worldToLocalMatrix * _momentum;
        }

        /// <summary>
        /// Returns current character momentum (this is recommended over accessing 'movement.momentum' (or anyone .momentum) directly, as local momentum will be handled correctly).
        /// </summary>
        public Vector3 GetMomentum()
        {
            // Returns a world-space copy; the stored momentum is left unchanged.
            Vector3 _tempMomentum = _momentum;

            // Reading through this method keeps world-space callers correct whatever
            // UseLocalMomentum is set to.
            if (MovementSetting.UseLocalMomentum)
                _tempMomentum = transform.localToWorldMatrix * _momentum;

            return _tempMomentum;
        }

        /// <summary>
        /// The argument is taken as world space; stored momentum is converted to world, increased,
        /// then converted back.
        /// </summary>
        public void AddMomentum(Vector3 momentum)
        {
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.localToWorldMatrix * _momentum;

            _momentum += momentum;

            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.worldToLocalMatrix * _momentum;
        }

        /// <summary>
        /// Lets you manually set character momentum (instead of just adding it).
        /// </summary>
        public void SetMomentum(Vector3 newMomentum)
        {
            // The new value is taken as world space and stored in local space when needed,
            // replacing all existing momentum including its vertical part.
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.worldToLocalMatrix * newMomentum;
            else
                _momentum = newMomentum;
        }

        /// <summary>
        /// Returns wether momentum is pointing upwards or downwards (or neither). Reacts only to momentum directly caused by gravity or jumping.
        /// </summary>
        bool IsRisingOrFalling()
        {
            //Calculate current vertical momentum
            Vector3 _verticalMomentum = VectorMath.ExtractDotVector(GetMomentum(), transform.up);

            //Setup threshold to check against
            //For most applications, a value of '0.001f' is recommended
            float _limit = 0.001f;

            //Return true if vertical momentum is above _limit
            return (_verticalMomentum.magnitude > _limit);
        }

        /// <summary>
        /// Returns wether controller is too steep to stand on.
        /// </summary>
        bool IsGroundTooSteep()
        {
            // No ground counts as too steep, so Sliding needs a separate grounded check in
            // DetermineControllerState.
            if (!_mover.IsGrounded())
                return true;

            // Compares, in degrees, the angle between the ground normal and transform.up with
            // SlopeLimit. With the default 80, a 60° slope is walkable and an 85° slope causes
            // sliding.
            return (Vector3.Angle(_mover.GetGroundNormal(), transform.up) > MovementSetting.SlopeLimit);
        }

        public override bool IsGrounded()
        {
            // Sliding counts as grounded, which turns off air steering in HandleMomentum and keeps
            // the extended sensor range on.
            return (_currentControllerState == eControllerState.Grounded || _currentControllerState == eControllerState.Sliding);
        }

        public bool IsSliding()
        {
            // True only in the Sliding state, unlike IsGrounded.
            return (_currentControllerState == eControllerState.Sliding);
        }

        /// <summary>
        /// Returns the latest calculated velocity of the character.
        /// </summary>
        public override Vector3 GetVelocity()
        {
            // Includes both input velocity and world-space momentum as sent to the mover on the
            // last physics step.
            return _savedVelocity;
        }


        /// <summary>
        /// Returns the character's current calculated movement velocity.
        /// </summary>
        public override Vector3 GetMovementVelocity()
        {
            // Input-only velocity from the last physics step, computed even while airborne.
            return _savedMovementVelocity;
        }

        /// <summary>
        /// Called when player presses jump key.
        /// </summary>
        public void OnJumpStart()
        {
            //Local momentum
            if (MovementSetting.UseLocalMomentum)
            {
                // Converts to world space so that JumpSpeed along transform.up adds to existing
                // momentum correctly; OnJump listeners receive this world-space momentum.
                _momentum = transform.localToWorldMatrix * _momentum;
            }

            //Add jump force
            _momentum += transform.up * JumpSetting.JumpSpeed;

            //Set jump start time
            _currentJumpStartTime = Time.time;

            //Lock jump input until jump key is released again
            _jumpInputIsLocked = true;

            // Notify jump listeners
            if (OnJump != null) OnJump.Invoke(_momentum);

            //Local momentum
            if (MovementSetting.UseLocalMomentum)
            {
                // Restores local space after listeners have been notified.
                _momentum = transform.worldToLocalMatrix * _momentum;
            }
        }

        /// <summary>
        /// Called when character leaves ground
        /// </summary>
        public void OnGroundContactLost()
        {
            //Local momentum re-localization
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.localToWorldMatrix * _momentum;

            //Get current movement velocity
            Vector3 _velocity = GetMovementVelocity();

            //Check if the controller has both momentum and a current movement velocity
            if (_velocity.sqrMagnitude >= 0f && _momentum.sqrMagnitude > 0f)
            {
                //Project momentum onto movement direction
                Vector3 _projectedMomentum = Vector3.Project(_momentum, _velocity.normalized);
                //Calculate dot product to determine whether momentum and movement are aligned
                float _dot = VectorMath.GetDotProduct(_projectedMomentum.normalized, _velocity.normalized);

                //If current momentum is already pointing in the same direction as movement velocity,
                //Don't add further momentum (or limit movement velocity) to prevent unwanted speed accumulation
                if (_projectedMomentum.sqrMagnitude >= _velocity.sqrMagnitude && _dot > 0f)
                    _velocity = Vector3.zero;
                else if (_dot > 0f)
                    _velocity -= _projectedMomentum;
            }

            //Add movement velocity to momentum
            _momentum += _velocity;

            //Local momentum re-localization
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.worldToLocalMatrix * _momentum;
        }

        /// <summary>
        /// Only notifies listeners with world-space momentum; the downward part is removed later by
        /// HandleMomentum once the state is Grounded.
        /// </summary>
        public virtual void OnGroundContactRegained()
        {
            // Notify land listeners
            if (OnLand != null)
            {
                // Works on a copy so the stored, possibly local, momentum stays unchanged.
                Vector3 _vel = _momentum;
                if (MovementSetting.UseLocalMomentum) _vel = transform.localToWorldMatrix * _vel;

                OnLand.Invoke(_vel);
            }
        }

        /// <summary>
        /// Removes only the upward component along transform.up, keeping horizontal momentum;
        /// callers then switch to Falling.
        /// </summary>
        public virtual void OnCeilingContact()
        {
            //Local momentum re-localization
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.localToWorldMatrix * _momentum;

            // Remove upwards momentum
            _momentum = VectorMath.RemoveDotVector(_momentum, transform.up);

            //Local momentum re-localization
            if (MovementSetting.UseLocalMomentum)
                _momentum = transform.worldToLocalMatrix * _momentum;
        }

        // Contains movement settings.
        [System.Serializable]
        public class NMovementSetting
        {
            /// <summary>
            /// Its forward axis sets the aim for GetForwardTilePosition and GetForwardPosition, not
            /// the movement direction.
            /// </summary>
            public Transform ModelRoot;
            //Determines whether momentum should be handled in world- or local-space
            public bool UseLocalMomentum = false;

            /// <summary>
            /// Optional camera transform used for calculating movement direction. If assigned, character movement will take camera view into account.
            /// </summary>
            [Tooltip("Optional camera transform used for calculating movement direction. If assigned, character movement will take camera view into account.")]
            public Transform CameraTransform = null;

            /// <summary>
            /// Walking speed in units per second; it also caps air steering and decides when
            /// horizontal momentum counts as extra momentum.
            /// </summary>
            public float MovementSpeed = 7f;
            /// <summary>
            /// Rate at which grounded horizontal momentum is pulled to zero; its high value makes
            /// pushes stop quickly on the ground.
            /// </summary>
            public float GroundFriction = 100f;
            /// <summary>
            /// Extra downhill acceleration while Sliding.
            /// </summary>
            public float SlideGravity = 5f;
            /// <summary>
            /// Steepest walkable slope in degrees, compared with the angle between the ground
            /// normal and the up axis.
            /// </summary>
            public float SlopeLimit = 80f;
        }

        [System.Serializable]
        public class NJumpSetting
        {
            /// <summary>
            /// Constant upward speed while Jumping, also added once at jump start.
            /// </summary>
            public float JumpSpeed = 10f;
            /// <summary>
            /// Longest time in seconds the Jumping override can last while the key is held.
            /// </summary>
            public float JumpDuration = 0.2f;
            /// <summary>
            /// Downward acceleration applied each physics step to the vertical momentum, for
            /// example 30 × 0.02 = 0.6 per step.
            /// </summary>
            public float Gravity = 30f;
            /// <summary>
            /// Scales input steering while airborne.
            /// </summary>
            public float AirControlRate = 2f;
            /// <summary>
            /// Rate at which airborne horizontal momentum is pulled to zero, much lower than ground
            /// friction.
            /// </summary>
            public float AirFriction = 0.5f;
        }

        [System.Serializable]
        public class NItemSetting
        {
        }

        /// <summary>
        /// Serializable so the effect roots can be set in the inspector.
        /// </summary>
        [System.Serializable]
        public class NExtinguisherSetting
        {
            public GameObject ExtinguisherEffectRoot;
            public GameObject LiquidExtinguisherEffectRoot;
        }
    }
}
