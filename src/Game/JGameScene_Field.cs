/*
 * Provides the abstract base for a playable field scene, with the plain map-info data classes used
 * alongside it. Field state lives in a JNetData_Field object. Subclasses supply pawn storage and
 * the spatial searches. Awake wires up zones, physics, projectiles, the event scene, a pawn root
 * and the scene's field objects. OnEnable then registers the scene as the client's current field,
 * opens its window and starts the game. Ground queries cast rays down onto the Terrain and
 * Background layers, transform sync records target poses per pawn, and zone layouts are exported
 * to and imported from JSON files under a folder named after the scene.
 */
namespace Zensator.Game
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Zensator.Network;
    using UnityEngine;

    public abstract class JFieldScene : JGameScene
    {
        /// <summary>
        /// Per-scene settings. By default a field is neither a village nor an open field, and
        /// allows up to 100 users.
        /// </summary>
        public NFieldSetting FieldSetting = new NFieldSetting();

        /// <summary>
        /// Built in Awake with this scene as its owner.
        /// </summary>
        protected C9EventObjectSceneManager _eventScene;

        /// <summary>
        /// The physics helper and the projectile manager below are created with the scene, and each
        /// is given this scene as ParentField in Awake.
        /// </summary>
        protected JFieldPhysics _fieldPhysics = new JFieldPhysics();

        /// <summary>
        /// Parent transform for field items instantiated by AddFieldItem. It is created in Awake as
        /// a child named GamePawnRoot, so it is null before Awake runs.
        /// </summary>
        protected Transform _gamePawnRoot;

        /// <summary>
        /// Zones tracked by this field. InitializeFieldZone fills the list from child components,
        /// AddFieldZone adds to it, and OnDestroy empties it through ClearFieldZone.
        /// </summary>
        protected List<JFieldZone> _fieldZones = new List<JFieldZone>();
        protected JProjectileManager _projectileManager = new JProjectileManager();

        /// <summary>
        /// Written through SetCurrentEventControlID.
        /// </summary>
        public int m_CurrentEventControlID;

        /// <summary>
        /// Window opened from a prefab in OnEnable on a net client and closed in OnDestroy.
        /// </summary>
        protected JWindow_base _fieldWindow;

        /// <summary>
        /// Subclasses decide how pawns are stored and searched. Every lookup, range, cone and
        /// tile-area query below is theirs to implement, and the concrete helpers in this class are
        /// built on top of them.
        /// </summary>
        public abstract IDictionary<long, JGamePawn> GamePawnContainer { get; }
        public abstract IEnumerable<JGamePawn> GamePawns { get; }
        public abstract IEnumerable<JFieldObject> FieldObjects { get; }
        public abstract IEnumerable<JFieldItem> FieldItems { get; }
        public abstract IEnumerable<JVillageNpc> VillageNpcs { get; }
        public abstract IEnumerable<JAvatar> Avatars { get; }
        public abstract IEnumerable<JAvatarActionScriptController> AvatarActionScriptControls { get; }
        public abstract JGamePawn FindGamePawn(long guid);
        public abstract JGamePawn FindGamePawn(string name);
        public abstract bool ContainsGamePawn(long guid);
        public abstract bool ContainsGamePawn(JGamePawn pawn);
        public abstract JGamePawn FindGamePawn(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true);
        public abstract JGamePawn FindGamePawn(JGamePawn requester, float range, float maxAngle);
        public abstract JGamePawn FindGamePawn(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JGamePawn> FindGamePawns(JGamePawn except = null);
        public abstract IEnumerable<JGamePawn> FindGamePawns(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null);
        public abstract IEnumerable<JGamePawn> FindGamePawns(Vector3 center, float range, JGamePawn except = null);
        public abstract IEnumerable<JGamePawn> FindGamePawns(JGamePawn requester, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JGamePawn> FindGamePawns(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);
        public abstract JAvatar FindAvatar(long guid);
        public abstract JAvatar FindAvatar(string name);
        public abstract bool ContainsAvatar(long guid);
        public abstract bool ContainsAvatar(JAvatar pawn);
        public abstract JAvatar FindAvatar(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true);
        public abstract JAvatar FindAvatar(JAvatar requester, float range, float maxAngle);
        public abstract JAvatar FindAvatar(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JAvatar> FindAvatars(JGamePawn except = null);
        public abstract IEnumerable<JAvatar> FindAvatars(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null);
        public abstract IEnumerable<JAvatar> FindAvatars(Vector3 center, float range, JGamePawn except = null);
        public abstract IEnumerable<JAvatar> FindAvatars(JGamePawn requester, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JAvatar> FindAvatars(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);
        public abstract JAvatarActionScriptController FindAvatarActionScriptController(long avatarGuid);
        public abstract JAvatarActionScriptPCController FindAvatarActionScriptPCController(long avatarGuid);
        public abstract JAvatarActionScriptAIController FindAvatarActionScriptAIController(long avatarGuid);
        public abstract IEnumerable<JAvatarActionScriptController> FindAllAvatarActionScriptController();
        public abstract IEnumerable<JAvatarActionScriptPCController> FindAllAvatarActionScriptPCController();
        public abstract IEnumerable<JAvatarActionScriptAIController> FindAllAvatarActionScriptAIController();

        public abstract IEnumerable<JUser> FindUsers(JUser except = null);
        public abstract IEnumerable<JUser> FindUsers(Vector3 center, eFieldTileSearchAreaType oat, JUser except = null);
        public abstract IEnumerable<JUser> FindUsers(Vector3 center, float range, JUser except = null);

        public abstract int GetUserCount();
        public abstract JFieldObject FindObject(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true);
        public abstract JFieldObject FindObject(JAvatar requester, float range, float maxAngle);
        public abstract JFieldObject FindObject(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JFieldObject> FindObjects(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null);
        public abstract IEnumerable<JFieldObject> FindObjects(Vector3 center, float range, JGamePawn except = null);
        public abstract IEnumerable<JFieldObject> FindObjects(JAvatar requester, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JFieldObject> FindObjects(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);

        public abstract JFieldItem FindItem(Vector3 center, float range, JGamePawn except = null, bool nearstPawn = true);
        public abstract JFieldItem FindItem(JAvatar requester, float range, float maxAngle);
        public abstract JFieldItem FindItem(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JFieldItem> FindItems(Vector3 center, eFieldTileSearchAreaType toat, JGamePawn except = null);
        public abstract IEnumerable<JFieldItem> FindItems(Vector3 center, float range, JGamePawn except = null);
        public abstract IEnumerable<JFieldItem> FindItems(JAvatar requester, float range, float maxAngle, JGamePawn except = null);
        public abstract IEnumerable<JFieldItem> FindItems(Vector3 center, Vector3 direction, float range, float maxAngle, JGamePawn except = null);

        /// <summary>
        /// Evaluates to null when there is no client game instance. Otherwise it yields whatever
        /// field last assigned itself as CurrentField in OnEnable.
        /// </summary>
        public static JFieldScene ClientInstance => JGameInstance.ClientInstance?.CurrentField;

        /// <summary>
        /// The getter casts the stored net data with as, so it returns null when none is set or
        /// when the stored object is not a JNetData_Field. Writes go through SetNetData.
        /// </summary>
        [JSerializeField()]
        public JNetData_Field NetData
        {
            get { return _netdata_value as JNetData_Field; }
            set { SetNetData(value); }
        }
        /// <summary>
        /// FieldID and the properties after it read and write straight through NetData. They throw
        /// a NullReferenceException if NetData is null.
        /// </summary>
        public virtual long FieldID
        {
            get { return NetData.FieldID; }
            set { NetData.FieldID = value; }
        }

        public virtual long FieldGroupID
        {
            get { return NetData.FieldGroupID; }
            set { NetData.FieldGroupID = value; }
        }


        public virtual string FieldName
        {
            get { return NetData.Name; }
            set { NetData.Name = value; }
        }

        public virtual int ChannelId
        {
            get { return NetData.ChannelId; }
            set { NetData.ChannelId= value; }
        }
        public virtual eFieldGameState GameState
        {
            get { return NetData.GameState; }
            set { NetData.GameState = value; }
        }

        /// <summary>
        /// Filtered lazily over Avatars, so every enumeration runs the filter again on the current
        /// avatars. AIAvatars below works the same way.
        /// </summary>
        public IEnumerable<JAvatar> PlayerAvatars
        {
            get { return Avatars.Where(avatar => (avatar.IsPlayerControllerType)); }
        }

        public IEnumerable<JAvatar> AIAvatars
        {
            get { return Avatars.Where(avatar => (avatar.IsAIControllerType)); }
        }

        /// <summary>
        /// Shares the _appMode slot with the base scene. The getter yields null when the mode is
        /// not a JGameMode, and MainAvatar and the two controller properties below then throw.
        /// </summary>
        public JGameMode GameMode
        {
            get { return _appMode as JGameMode; }
            set { _appMode = value; }
        }

        /// <summary>
        /// Read from _appMode without the JGameMode cast, so it also works for other mode types.
        /// </summary>
        public JCameraController ActiveCameraController
        {
            get { return _appMode.ActiveCameraController; }
        }

        public JAvatar MainAvatar
        {
            get { return GameMode.MyAvatar; }
        }

        public JAvatarActionScriptController MainAvatarActionScriptController
        {
            get { return GameMode.MyAvatarController; }
        }

        public JAvatarActionScriptPCController MainAvatarActionScriptPCController
        {
            get { return GameMode.MyAvatarPCController; }
        }

        public JFieldPhysics FieldPhysics
        {
            get { return _fieldPhysics; }
        }

        public JProjectileManager ProjectileManager
        {
            get { return _projectileManager; }
        }

        /// <summary>
        /// Awake sets things up in a fixed order. Zones are initialized first. The physics and
        /// projectile helpers are then bound to this field and the event scene is created. The pawn
        /// root comes next, and scene field objects are registered last, reading FieldID through
        /// NetData as they do so.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            InitializeFieldZone();

            _fieldPhysics.ParentField = this;
            _projectileManager.ParentField = this;
            _eventScene = new C9EventObjectSceneManager(this);
            _gamePawnRoot = JUtil.CreateGameObject("GamePawnRoot", transform).transform;

            initializeFieldObjects();
        }

        /// <summary>
        /// On a net client the scene first makes itself the current field, so ClientInstance
        /// resolves to it. It then opens the configured field window prefab, or the JOne main
        /// window when no prefab is set and IsJOne holds. Only the prefab window is stored in
        /// _fieldWindow. StartGame runs on every enable, client or not.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            if (JEngineBase.IsNetClient)
            {
                JGameInstance.ClientInstance.CurrentField = this;
                var prefab = JGameClientRoot.Instance.GuiSetting.WindowFieldPrefab;
                if(null != prefab)
                    _fieldWindow = JSingleton<JWindowManager>.Instance.OpenWindowPrefab(prefab, true);
                else if (JGameBase.IsJOne) 
                    JSingleton<JWindowManager>.Instance.OpenWindow<JOne.JWindow_FieldMain>(true);
            }
            StartGame();
        }
        /// <summary>
        /// The window is closed and zones are destroyed before the base teardown runs.
        /// </summary>
        public override void OnDestroy()
        {
            if(null != _fieldWindow)
            {
                _fieldWindow.CloseWindow(true);
            }
            _fieldWindow = null;

            ClearFieldZone();

            base.OnDestroy();

        }

        /// <summary>
        /// Advances the projectile manager once per call.
        /// </summary>
        public void Update()
        {
            _projectileManager.Update();
        }

        /// <summary>
        /// pos is passed by value first, so the raised ray origin only changes that copy, while the
        /// hit height is written into the caller's pos.y. On a miss pos is left untouched and false
        /// is returned.
        /// </summary>
        public override bool GetGroundPosition(ref Vector3 pos, float checkHeight)
        {
            return getGroundHeightImpl(pos, checkHeight, ref pos.y);
        }

        /// <summary>
        /// Starts from pos.y so a miss hands back the input height. For example, pos (3, 10, 4)
        /// with ground at y 2 returns 2; with nothing below it returns 10.
        /// </summary>
        public override float GetGroundHeight(Vector3 pos, float checkHeight = 0.5f)
        {
            float h = pos.y;
            getGroundHeightImpl(pos, checkHeight, ref h);
            return h;
        }

        /// <summary>
        /// The ray starts checkHeight above pos so that ground slightly above the query point, such
        /// as a slope or step, is still hit. It runs downward with no length limit and only tests
        /// the Terrain and Background layers, so pawns and other colliders never block it. height
        /// is written only on a hit.
        /// </summary>
        private bool getGroundHeightImpl(Vector3 pos, float checkHeight, ref float height)
        {
            pos.y += checkHeight;
            var ray = new Ray(pos, Vector3.down);
            var fieldmask = LayerMask.GetMask("Terrain", "Background");
            if (Physics.Raycast(ray, out RaycastHit hit, float.PositiveInfinity, fieldmask))
            {
                height = hit.point.y;
                return true;
            }
            return false;
        }
        public override bool IsLOSOkay(Vector3 c1, Vector3 c2)
        {
            return true;
        }


        /// <summary>
        /// Delegates to FieldPhysics.OverlapAvatars, passing the guids to exclude.
        /// </summary>
        public IEnumerable<JAvatar> OverlapAvatars(JAvatar avatar, ref List<long> avatarIds, params long[] exceptionsAvatars)
        {
            return FieldPhysics.OverlapAvatars(avatar, exceptionsAvatars);
        }

        /// <summary>
        /// Returns false when both arguments are the same avatar. Otherwise outPos lies on the line
        /// from avatar through other, just past other by the sum of both bound radii. For example,
        /// avatar at (0,0,0) and other at (4,0,0) with radii 0.5 and 1 give a direction of (1,0,0)
        /// and an outPos of (5.5,0,0). If both stand at the same spot, the normalized direction is
        /// zero and outPos equals other's position.
        /// </summary>
        public bool GetClosestUnobstructedPosition(JAvatar avatar, JAvatar other, ref Vector3 outPos)
        {
            if(avatar == other)
                return false;

            // use the direction from avatar to other
            var avatarPos = avatar.Position;
            var otherPos = other.Position;
            var tinyBit = (otherPos - avatarPos).normalized;

            // output
            outPos = otherPos + tinyBit * (avatar.BoundRadius + other.BoundRadius);
            return true;
        }

        public bool GetClosestUnobstructedPosition(JAvatar avatar, Vector3 targetPos, ref Vector3 outPos)
        {
            outPos = targetPos;
            return true;
        }

        /// <summary>
        /// Uses FindObjectsOfType, so it registers every active JFieldObject that is loaded, not
        /// only children of this scene. Each object's net data is created if missing and then
        /// overwritten with its ID, name, current world pose and this field's ID, after which the
        /// object is added with netSync false.
        /// </summary>
        void initializeFieldObjects()
        {
            JFieldObject[] objs = FindObjectsOfType<JFieldObject>();
            foreach (var obj in objs)
            {
                var netdata = obj.NetData;
                if(null == netdata)
                    netdata = obj.NetData = new JNetData_GamePawn();
                netdata.GamePawnID = obj.FieldObjectID;
                netdata.Name = obj.name;
                netdata.Position = obj.transform.position;
                netdata.Rotation = obj.transform.rotation;
                netdata.FieldID = FieldID;
                AddPawn(obj,false);
            }
        }

        /// <summary>
        /// Returns null both when no pawn has the guid and when the pawn found is not a JFieldItem.
        /// </summary>
        public JFieldItem FindItem(long guid)
        {
            return FindGamePawn(guid) as JFieldItem;
        }

        /// <summary>
        /// Every user in the field, with no user excluded.
        /// </summary>
        public IEnumerable<JUser> AllUsers
        {
            get { return FindUsers(null); }
        }

        /// <summary>
        /// Instantiation is awaited asynchronously under _gamePawnRoot, so this needs Awake to have
        /// run. The pawn is added with the caller's netSync flag before the item is returned.
        /// </summary>
        public async Task<JFieldItem> AddFieldItem(JNetData_FieldItem netdata,bool netSync)
        {
            var fielditem = await JGameAssetManager.InstantiateFieldItem(netdata, _gamePawnRoot, eAssetLoadType.Async);
            AddPawn(fielditem, netSync);
            return fielditem;
        }

        public void DeleteItemObjectScene(long itemObjectID)
        {
        }

        public void DeleteAllItemObjectScene()
        {
        }

        public JFieldItem GetPickableItem(Vector3 vecPickPosition, float fDistance = 1.0f)
        {
            return null;
        }

        public bool CheckEventControl(JAvatarActionScriptController playerControl, bool setSelect)
        {
            if (playerControl == null)
                return false;

            return false;
        }

        /// <summary>
        /// Reads the static C9EventObjectSceneManager.Instance, not the _eventScene field built in
        /// Awake.
        /// </summary>
        public C9EventObjectSceneManager GetEventObjectSceneManager()
        {
            return C9EventObjectSceneManager.Instance;
        }

        internal void SetCurrentEventControlID(int uid)
        {
            m_CurrentEventControlID = uid;
        }

        /// <summary>
        /// Both overloads send through NetSendMessage with the server as the peer type. This one
        /// uses the given sender and multicast type; the next uses the scene itself as sender and
        /// Around.
        /// </summary>
        public virtual JNetSendResult NetBroadcast(JObject sender, eNetMulticastType multicastType, JNetMessage message)
        {
            return NetSendMessage(sender, eNetPeerType.Server, multicastType, message);
        }
        
        public virtual JNetSendResult NetBroadcast(JNetMessage message)
        {
            return NetSendMessage(this, eNetPeerType.Server, eNetMulticastType.Around, message);
        }

        /// <summary>
        /// Returns false when no pawn has the guid; otherwise the result comes from the pawn
        /// overload.
        /// </summary>
        public virtual bool OnNetSyncTransform(long pawnGuid,Vector3 new_pos, float new_rot, bool immediately = false)
        {
            var pawn = FindGamePawn(pawnGuid);
            if (null == pawn)
                return false;
            return OnNetSyncTransform(pawn, new_pos, new_rot, immediately);
        }
        /// <summary>
        /// Returns false when the pawn has no net data, or when the position equals the stored sync
        /// position under Unity's approximate Vector3 comparison and the rotation is approximately
        /// equal. Otherwise it records the new sync targets and returns true. With immediately set,
        /// it also snaps Position and RotationY at once.
        /// </summary>
        public virtual bool OnNetSyncTransform(JGamePawn pawn,Vector3 new_pos, float new_rot, bool immediately = false)
        {
            if (pawn.NetData == null) return false;
            if (pawn.SyncPosition == new_pos && Mathf.Approximately(pawn.SyncRotation,new_rot)) return false;
            pawn.SyncPosition = new_pos;
            pawn.SyncRotation = new_rot;
            if (immediately)
            {
                pawn.Position = new_pos;
                pawn.RotationY = new_rot;
            }
            return true;
        }

        public virtual void BroadcastNetTransform(JGamePawn pawn, Vector3 new_pos, float new_rot, bool immediately = false)
        {
        }
        /// <summary>
        /// Returns silently when no pawn matches, and forwards with immediately left at false.
        /// </summary>
        public virtual void BroadcastNetTransform(long pawnGuid, Vector3 new_pos, float new_rot)
        {
            var pawn = FindGamePawn(pawnGuid);
            if (null == pawn) return;
            BroadcastNetTransform(pawn, new_pos, new_rot);
        }

        /// <summary>
        /// After the base handling, a replicated object carrying a JGamePawn is logged and added
        /// with netSync false. Objects without a JGamePawn are ignored.
        /// </summary>
        public override void OnReplicationSpawn(GameObject go)
        {
            base.OnReplicationSpawn(go);

            var pawn = go.GetComponent<JGamePawn>();
            if (null == pawn)
                return;

            JLogger.WriteFormat("[OnReplicationSpawn]:"+pawn.Guid.ToString());
            AddPawn(pawn, false);
        }

        public void RPCMulticast_CreateCharacter(JMESSAGE_CREATE_CHARACTER netdata)
        {
        }

        #region FIELD ZONE

        /// <summary>
        /// Rejects a zone already in the list and returns false. A new zone is added first and then
        /// initialized with this field.
        /// </summary>
        public virtual bool AddFieldZone(JFieldZone zone)
        {
            if(_fieldZones.Contains(zone))
                return false;
            _fieldZones.Add(zone);
            zone.Initialize(this);
            return true;
        }
        /// <summary>
        /// The list overload of GetComponentsInChildren searches this object and its children and
        /// skips inactive ones, unlike Export, which includes them. Each zone found is then bound
        /// to this field.
        /// </summary>
        public virtual void InitializeFieldZone()
        {
            GetComponentsInChildren<JFieldZone>(_fieldZones);
            foreach (var zone in _fieldZones)
            {
                zone.Initialize(this);
            }
        }

        /// <summary>
        /// Returns false for a zone this field does not track. With destroy set, which is the
        /// default, the zone is destroyed before it is removed from the list.
        /// </summary>
        public virtual bool RemoveFieldZone(JFieldZone zone, bool destroy = true)
        {
            if (!_fieldZones.Contains(zone))
                return false;
            if (destroy) zone.Destroy();
            _fieldZones.Remove(zone);
            return true;
        }

        /// <summary>
        /// Destruction loops over a copy of the list, so changes made to _fieldZones during a
        /// zone's Destroy cannot break the loop. The list is cleared either way, and the method
        /// returns true.
        /// </summary>
        public virtual bool ClearFieldZone(bool destroy = true)
        {
            if(destroy)
            {
                foreach (var zone in _fieldZones.ToArray())
                    zone.Destroy();
            }
            _fieldZones.Clear();
            return true;
        }

        #endregion
        #region LEGACY

        public JFieldZone_MonsterGroup FindMonsterZone(int zoneId)
        {
            return null;
        }

        public C9MapInfoAreaInfo FindZoneArea(int areaIndex)
        {
            return null;
        }

        #endregion
        #region SERIALIZE

        /// <summary>
        /// Each zone kind is written to its own JSON file named after its root; ImportAll reads the
        /// same four names.
        /// </summary>
        public void ExportAll()
        {
            Export<JFieldZone_MonsterGroup, JNetData_FieldZone_MonsterGroup>("MonsterGroupAreas");
            Export<JFieldZone_PlayerSpawnArea,JNetData_FieldZone_PlayerSpawnArea>("PlayerSpawnAreas");
            Export<JFieldZoneTrigger_Portal, JNetData_FieldZone_Portal>("Portals");
            Export<JFieldZoneTrigger_Event, JNetData_FieldZone_EventZone>("EventZones");
        }
        public void ImportAll()
        {
            Import<JFieldZone_MonsterGroup, JNetData_FieldZone_MonsterGroup>("MonsterGroupAreas");
            Import<JFieldZone_PlayerSpawnArea, JNetData_FieldZone_PlayerSpawnArea>("PlayerSpawnAreas");
            Import<JFieldZoneTrigger_Portal, JNetData_FieldZone_Portal>("Portals");
            Import<JFieldZoneTrigger_Event, JNetData_FieldZone_EventZone>("EventZones");
        }

        /// <summary>
        /// Looks for zones under the child transform named rootName, or under the whole scene when
        /// there is none, inactive zones included. Each zone refreshes its NetData, which is then
        /// cast to T2; an entry is null if the zone's data is a different type. The list is written
        /// to the file MakePath gives for rootName.
        /// </summary>
        public void Export<T1,T2>(string rootName) where T1:JFieldZone where T2:JNetData_FieldZone
        {
            var path = MakePath(rootName);
            var zones = (JUtil.FindTransform(transform, rootName) ?? transform).GetComponentsInChildren<T1>(true);
            var zonesdata = new List<T2>();
            foreach (var zone in zones)
            {
                // A zone without a BoxCollider returns early here, so its existing NetData is
                // exported unchanged.
                zone.SyncNetData();
                zonesdata.Add(zone.NetData as T2);
            }

            JUtil.SerializeJson(path, zonesdata);
        }

        /// <summary>
        /// Loads the list for rootName and creates the root object if it is missing. Every existing
        /// child of the root is destroyed, and one new GameObject is built per entry, named after
        /// its data and carrying a T1 zone component.
        /// </summary>
        public void Import<T1, T2>(string rootName) where T1 : JFieldZone where T2 : JNetData_FieldZone
        {
            var path = MakePath(rootName);
            var zonrsdata = JUtil.DeserializeJson<List<T2>>(path);

            var root = JUtil.FindTransform(transform, rootName);
            if (null == root)
                root = JUtil.CreateGameObject(rootName, transform).transform;

            JUtil.DestroyAllChildren(root);

            foreach (var netdata in zonrsdata)
            {
                var zone = new GameObject(netdata.Name).AddComponent<T1>();
                // The zone is parented before ApplyNetData because that call writes local
                // position, rotation and scale, which must be relative to the root.
                zone.transform.parent = root;
                zone.ApplyNetData(netdata);
            }
        }

        /// <summary>
        /// Also creates the folder as a side effect. For example, a scene object named Town with
        /// filename Portals gives DataPath/20. SharedData/Town/Portals.json.
        /// </summary>
        public string MakePath(string filename)
        {
            var root = JGameBase.DataPath;
            var path = $"{root}/20. SharedData/{name}";
            JUtil.CreateFolder(path);
            return $"{path}/{filename}.json";
        }
        #endregion
        /// <summary>
        /// Serializable, so its fields can be edited and saved with the scene.
        /// </summary>
        [Serializable]
        public class NFieldSetting
        {
            public bool Village = false;
            public bool OpenField = false;
            public int MaxUser = 100;
        }
        #region LEGACY DATA
        /// <summary>
        /// Starts as an empty JDataInfo_Field, so it is never null unless set to null.
        /// </summary>
        public JDataInfo_Field DataInfoMap { get; set; } = new JDataInfo_Field();
        #endregion
    }

    public class C9MapInfoCharacterSpot
    {
        public long ID = 0;
        public JDataInfo_Avatar pDataInfoCharacter;		                                                // 생성의 기준이 되는 캐릭터 정보.
        public Vector3 vecPosition;                                                                     // 생성 위치.
        public float fRotation;											                                // 회전 각도
        public int iPreloadResource = 0;                                 // preload 아이템 체크

        public int iTeam = 10003;
        /// <summary>
        /// Defaults to straight up.
        /// </summary>
        public Vector3 vecTerrainNormal = Vector3.up;
    };

    // 맵정보에 세팅되는 단일 NPC의 정보.
    public class C9MapInfoNPCInfo
    {
        public string strName;                          // NPC 지정할 때 쓰임.   
        public UnityEngine.Vector3 vecPosition;
        public int dwNpcKey;                            // NPC의 Key.
        public int dwNpcID;                             // NPC의 ID.                            
        public float fRotation;


        public C9MapInfoNPCInfo() { }
        /// <summary>
        /// Copies each argument into the matching field.
        /// </summary>
        public C9MapInfoNPCInfo(string pwszName, UnityEngine.Vector3 vecPosition, int dwKey, int dwID, float fRotation)
        {
            strName = pwszName;
            this.vecPosition = vecPosition;
            dwNpcKey = dwKey;
            dwNpcID = dwID;
            this.fRotation = fRotation;
        }
    };

    // 게임 내에서 기억하는 지역 정보.
    public class C9MapInfoAreaInfo
    {
        public int dwKey;                                                                               // AreaInfo의 Key.          
        public UnityEngine.Vector3 vecPosition;                                                         // 위치.
        public float fRotation;											                                // 회전 각도

        public string strName = "";
        public float fRadius = 300.0f;										                            // 구형의 경우에 최대 반경.(Sphere)
        public float fHalfHeight = 300.0f;											                    // 원기둥의 경우에 반높이 (Cylinder)

        public bool bDummy;

        public C9MapInfoAreaInfo()
        {
        }

        /// <summary>
        /// Performs a cylinder test: the XZ distance to vecPosition must be below fRadius and the Y
        /// offset below fHalfHeight, both strictly. The Vector2 values widen to Vector3 with z 0.
        /// With the center at the origin and the defaults of 300, the point (200,100,200) is about
        /// 282.8 across and 100 up, so it is inside, while (250,0,250) is about 353.6 across, so it
        /// is outside. It has no access modifier, so only this class can call it.
        /// </summary>
        bool InArea(UnityEngine.Vector3 vec)
        {
            var flatVec = new Vector2(vec.x, vec.z);
            var flatPos = new Vector2(vecPosition.x, vecPosition.z);
            return Vector3.Distance(flatVec, flatPos) < fRadius && Mathf.Abs(vec.y - vecPosition.y) < fHalfHeight;
        }
    };

    // 트리거될 경우의 Abnormal정보들.
    public class C9MapInfoTriggerObjectInfo
    {
        public int dwObjectID;
        public string strName;
        public float fAbnormalTerm = 2.0f;                                                              // Abnormal은 동작기준이 읽는시간이 아니라 시작시간임.
        public List<JDataInfo_Abnormal> lstAbnormal = new List<JDataInfo_Abnormal>();
        public eActionTargetType applyCharacterType = eActionTargetType.All;
    };

    // Trigger기능이 없는 Dummy오브젝트.
    public class C9MapInfo_GroundAbnormal
    {
        public float fAbnormalTerm = 2.0f;
        public List<JDataInfo_Abnormal> lstAbnormal = new List<JDataInfo_Abnormal>();
        public eActionTargetType applyCharacterType = eActionTargetType.All;
    };

    // 카메라 트레이스 정보가 될 것.
    public class C9MapInfoCameraPoint
    {
        public enum CONTROL_TYPE
        {
            CONTROL_TYPE_SPEED = 0,
            CONTROL_TYPE_TIME = 1,
        }

        public UnityEngine.Vector3 vecPosition = Vector3.zero;
        public UnityEngine.Vector3 vecDirection = Vector3.forward;
        public float fSpeedOrTime = 100f;
        public CONTROL_TYPE controlType;

        /// <summary>
        /// Any value outside the two known cases falls back to Speed.
        /// </summary>
        public string ControlTypeToString()
        {
            switch (this.controlType)
            {
                case CONTROL_TYPE.CONTROL_TYPE_SPEED:
                    return "Speed";
                case CONTROL_TYPE.CONTROL_TYPE_TIME:
                    return "Time";
            }
            return "Speed";
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so any string other than Time, including null,
        /// leaves the type at Speed.
        /// </summary>
        public void StringToControlType(string strControlType)
        {
            controlType = CONTROL_TYPE.CONTROL_TYPE_SPEED;
            if (strControlType == "Speed")
                controlType = CONTROL_TYPE.CONTROL_TYPE_SPEED;
            else if (strControlType == "Time")
                controlType = CONTROL_TYPE.CONTROL_TYPE_TIME;
        }
    };

    // Point 의 위치들
    public class C9MapInfoCameraTrace
    {
        public string strName = "";
        public List<C9MapInfoCameraPoint> lstCameraPoint = new List<C9MapInfoCameraPoint>();
        public float fSpeed = 500.0f;
        public float fTime = 1.0f;
    };

    // 게임 플레이를 위해서 설정된 몬스터 그룹.
    public class C9MapInfoMonsterGroup
    {
        /// <summary>
        /// The constructor leaves mapMemberPosition null, so callers must create the dictionary
        /// before adding members.
        /// </summary>
        public C9MapInfoMonsterGroup(string pszGroupName, int iFormationCount)
        {
            strGroupName = pszGroupName;
            this.iFormationCount = iFormationCount;
        }
        public string strGroupName;											                                // Group 이름 지정.
        public int iFormationCount = 0;										                            // 진영.

        // 몬스터의 위치는 Vector4배열로 받음.
        // 정보 : Position.x, Position.y, Position.z, MarkSide, MonAnimID)
        public Dictionary<long, List<Vector4>> mapMemberPosition;
    };

    // 맵정보 PhysicInfo
    public class C9MapInfoPhysicsObjectInfo
    {
        /// <summary>
        /// Sets all three fields, replacing the iHP default of 1.
        /// </summary>
        public C9MapInfoPhysicsObjectInfo(int dwDropPackageKey
            , int iHP
            , C9ArmorMaterialType armorType)
        {
            this.dwDropPackageKey = dwDropPackageKey;
            this.iHP = iHP;
            this.armorType = armorType;
        }

        public int dwDropPackageKey;
        public int iHP = 1;
        public C9ArmorMaterialType armorType;
    };

    // 맵정보 석상 Info
    public class C9MapInfoShrineInfo
    {
        public UnityEngine.Vector3 vecPosition;
        public float fRotation;
    };

    //맵정보 포탈위치 정보.
    public class C9MapInfoPortalInfo
    {
        public int dwEntranceAreaKey;
        public int dwExitAreaKey;
        public C9MapInfoAreaInfo pEntrance;
        public C9MapInfoAreaInfo pExit;

        public string strName = "";
        public string strDesc = "";
    };

    public class C9MapInfoEventPhysicsInfo
    {
        public int dwObjectID;
        public int dwMeshInfoKey;
        public UnityEngine.Vector3 vecPosition;
        public UnityEngine.Quaternion qtRotation;
        public int dwGroup;                                                                     // Horizontal Group

        public C9MapInfoPhysicsMeshInfo pPhysicsMeshInfo;
    };

    public class C9MapInfo_MonsterByPcLevel
    {
        public int iLevel;                                                     // PC 의 레벨
        /// <summary>
        /// The array has six slots, indexes 0 to 5, and each List starts null until assigned.
        /// </summary>
        public List<int>[] lstCharacterKey = new List<int>[6];          // 소환될 몬스터 0 = 5, [6] = 일반몬스터, [1-5] 정예몹

    };

    public class C9MapInfoPhysicsMeshInfo
    {
        public int dwKey = 1;
        public string strMeshFile = "";                                                // 물리 Mesh용 물리객체화면.
        public string strEffectFile = "";
        public string strSoundFile = "";
        public float fRenderRange = 10000.0f;                                           // 렌더링 보이는 반경.
        public float fMass = 10.0f;
        public int iHP = 1;                                                             // 몇대 때리면 파괴될지.
        public C9ArmorMaterialType armorType;
    };
}
