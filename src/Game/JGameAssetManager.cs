/*
 * Builds game avatars, game pawns, equipped items and field items from network data and
 * addressable prefabs. Each public avatar factory (lobby, player, monster, replicated pawn) fills
 * a JAvatarCreationOption and passes it to LoadAvatarAsync. LoadAvatarAsync runs fixed stages in
 * order: reuse an avatar already in the client scene or instantiate a new one, attach the entity
 * components and the action script controller, load equipment, effects and physics, then set the
 * initial state. The static LoadingAvatarIds set records which avatar IDs have a load in progress.
 * Clients and snapshot sessions load real prefabs; other cases create empty GameObjects that carry
 * only the script components.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using System.Threading.Tasks;
using Object = UnityEngine.Object;

namespace Zensator.Game
{
    public class JGameAssetManager : JAssetManager
    {
        public static string AvatarBasePath = null;
        /// <summary>
        /// Static and shared by every load; an ID is added when LoadAvatarAsync starts and removed
        /// only at its successful end.
        /// </summary>
        public static HashSet<long> LoadingAvatarIds = new HashSet<long>();

        #region Avatar Methods
        // - init Avatar
        public static async Task<JAvatar> LoadAvatarAsync(JAvatarCreationOption creationOption)
        {
            // Each stage below takes the avatar returned by the stage before it, so the order is
            // required; a null or false from stage 1 or 2 ends the load with a null result.
            JLogger.Write("[LoadAvatar][AvatarKey:{0}, ID:{1}]", creationOption.NetAvatar.AvatarKey, creationOption.NetAvatar.ValidAvatarId);

            LoadingAvatarIds.Add(creationOption.NetAvatar.AvatarID);
            // Awaited with the avatar key before any stage reads the action script.
            await JActionScriptManager.FindOrLoadAsync(creationOption.NetAvatar.AvatarKey);

            JAvatar avatar = await loadAvatarImpl01_LoadAsset(creationOption);
            if (null == avatar)
                return null;

            // 기본 구성요소 부착
            if (!loadAvatarImpl02_AttachBaseComponents(avatar, creationOption))
                return null;

            // Runs before the lobby split so lobby avatars also get their equipment; the lobby
            // path inside it stops after that.
            await loadAvatarImpl03_AdditionalResources(avatar, creationOption);

            // Lobby avatars are only moved to the Gui3D layer; the base action chart and
            // IsInitialized are set only for field avatars.
            if (creationOption.Lobby)
                JUtil.SetLayer(avatar.gameObject, "Gui3D");
            else
                loadAvatarImpl04_InitAvatarState(avatar, creationOption);

            // This point is reached only on success; the early returns above skip it.
            LoadingAvatarIds.Remove(creationOption.NetAvatar.AvatarID);

            // Raised only after the ID has been removed from LoadingAvatarIds.
            JEventHandler.ExecuteEvent(avatar, "OnEvent_AvatarLoadComplete");

            return avatar;
        }

        // - init Lobby Avatar
        /// <summary>
        /// 로비 아바타 생성. (방 선택창)
        /// </summary>
        /// <param name="avatarKey"></param>
        /// <param name="parentTM"></param>
        /// <returns></returns>
        public static async Task<JAvatar> LoadLobbyAvatarAsync(int avatarKey, Transform parentTM)
        {
            // An unknown avatar key yields null before any object is created.
            JDataInfo_Avatar diAvatar = JGameDataInfoManager.FindAvatar(avatarKey);
            if (null == diAvatar)
                return null;

            // Builds throwaway net data with a fresh ID, the None controller type and an origin
            // pose; the item and skill inventories are left empty.
            JNetData_Avatar netData_Avatar = new JNetData_Avatar
            {
                Guid = JUniqueID.NewID(),
                ControllerType = eAvatarControllerType.None, // 동작안함
                AvatarKey = avatarKey,
                Name = diAvatar.Name,
                Position = Vector3.zero,
                Rotation = Quaternion.identity
            };

            JNetData_ItemInventory netData_ItemInven = new JNetData_ItemInventory();
            JNetData_SkillInventory netData_SkillInven = new JNetData_SkillInventory();

            // Lobby = true makes the stages skip locomotion, the action script controller,
            // effects, physics and the initial state setup.
            var avatar = await LoadAvatarAsync(new JAvatarCreationOption()
            {
                NetAvatar = netData_Avatar,
                NetSkillInven = netData_SkillInven,
                NetItemInven = netData_ItemInven,
                Lobby = true
            });
            // Reparents with JUtil.SetParent and then sets the Gui3D layer again; LoadAvatarAsync
            // has already applied that layer on its lobby path.
            JUtil.SetParent(parentTM, avatar.transform, true);
            JUtil.SetLayer(avatar.gameObject, "Gui3D");
            return avatar;
        }

        // - init Player, Monster
        public static async Task<JAvatar> LoadPlayerAsync(JActionScript actionScript, Vector3 pos, float rotY)
        {
            // Both short overloads pass eWeaponType.Fighter on to the full overload.
            return await LoadPlayerAsync(actionScript.AvatarKey, eWeaponType.Fighter, pos, rotY);
        }
        public static async Task<JAvatar> LoadPlayerAsync(int avatarKey, Vector3 pos, float rotY = 0f)
        {
            return await LoadPlayerAsync(avatarKey, eWeaponType.Fighter, pos, rotY);
        }

        /// <summary>
        /// 아바타 캐릭터 생성. (사용자)
        /// </summary>
        /// <param name="avatarKey"></param>
        /// <param name="weaponType"></param>
        /// <param name="pos"></param>
        /// <param name="rotY"></param>
        /// <returns></returns>
        public static async Task<JAvatar> LoadPlayerAsync(int avatarKey, eWeaponType weaponType, Vector3 pos, float rotY)
        {
            // An unknown avatar key yields null, the same as in the lobby and monster factories.
            JDataInfo_Avatar diAvatar = JGameDataInfoManager.FindAvatar(avatarKey);
            if (null == diAvatar)
                return null;

            JNetData_Avatar netData_Avatar = new JNetData_Avatar();
            netData_Avatar.Guid = JUniqueID.NewID();
            netData_Avatar.ControllerType = eAvatarControllerType.Player;
            netData_Avatar.AvatarKey = avatarKey;
            netData_Avatar.Name = diAvatar.Name;

            // Every player built here starts with 10 of 100 skill points.
            netData_Avatar.SkillMaxPoint = 100;
            netData_Avatar.SkillPoint = 10;

            netData_Avatar.Position = pos;
            netData_Avatar.Rotation = Quaternion.Euler(0, rotY, 0);

            JNetData_ItemInventory netData_ItemInven = new JNetData_ItemInventory();
            JNetData_SkillInventory netData_SkillInven = new JNetData_SkillInventory();

            // The item in storage slot (0, 0) of the new inventory is equipped in the right hand,
            // so LoadAllEquipItemsAsync later loads it as an equipped item.
            JNetData_Item item = netData_ItemInven.GetStorageItem(0, 0);
            netData_ItemInven.SetEquipItem(eEquipItemSlot.RightHand, item);

            // The player made here is driven here (Authority), as the monsters LoadMonsterAsync makes are.
            return await LoadAvatarAsync(new JAvatarCreationOption(
                netData_Avatar,
                netData_SkillInven,
                netData_ItemInven) { NetRole = eNetRole.Authority });
        }

        /// <summary>
        /// Monster 캐릭터 생성. (몬스터)
        /// </summary>
        /// <param name="actionScript"></param>
        /// <param name="pos"></param>
        /// <param name="rotY"></param>
        /// <param name="ownerUser">몬스터 소환사</param>
        /// <returns></returns>
        public static async Task<JAvatar> LoadMonsterAsync(JActionScript actionScript, Vector3 pos, float rotY, JUser ownerUser = null)
        {
            // Forwards the action script's avatar key to the int overload.
            return await LoadMonsterAsync(actionScript.AvatarKey, pos, rotY, ownerUser);
        }
        /// <summary>
        /// Builds AI-controlled net data at the given pose. UserID is the owner's UserID, or 0 with
        /// no owner, and the team is always 2.
        /// </summary>
        public static async Task<JAvatar> LoadMonsterAsync(int avatarKey, Vector3 pos, float rotY, JUser ownerUser = null)
        {
            JDataInfo_Avatar diAvatar = JGameDataInfoManager.FindAvatar(avatarKey);
            if (null == diAvatar)
                return null;

            JNetData_Avatar netData_Avatar = new JNetData_Avatar
            {
                Guid = JUniqueID.NewID(),
                ControllerType = eAvatarControllerType.AI,
                AvatarKey = avatarKey,
                Name = diAvatar.Name,
                Position = pos,
                Rotation = Quaternion.Euler(0, rotY, 0),
                UserID = ownerUser != null ? ownerUser.UserID : 0,
                TeamID = 2
            };

            JNetData_ItemInventory netData_ItemInven = new JNetData_ItemInventory();
            JNetData_SkillInventory netData_SkillInven = new JNetData_SkillInventory();

            return await LoadAvatarAsync(new JAvatarCreationOption
            {
                NetAvatar = netData_Avatar,
                NetSkillInven = netData_SkillInven,
                NetItemInven = netData_ItemInven,
                NetRole = eNetRole.Authority,
                OwnerUser = ownerUser
            });
        }

        // avatar - re-spawn
        public static async Task<string> LoadAvatarAsync(JAvatar avatar)
        {
            // Re-spawn path: the reuse result is ignored, and the call is made with reuseAsset
            // true and mask 0.
            loadAvatarImpl_ReuseAssets(avatar.NetData, true, 0);

            // newAvatar is false here, so no JAvatar component is added and no server role is set
            // on the fresh object.
            GameObject go = await loadAvatarImpl_Instantiate(avatar.NetData, avatar.ActionScript, eAssetLoadType.Async, avatar.OwnerUser, avatar.ParentTransform, false);
            // The freshly instantiated object and the existing avatar's object are both passed to
            // JUtil.CopyAllComponents.
            JUtil.CopyAllComponents(go, avatar.gameObject, true);

            // Completes with the fixed string "ok" once the copy has run.
            return await Task.FromResult("ok");
        }
        #endregion

        #region Avatar Actions
        /// <summary>
        /// 특정 게임아바타를 삭제한다. (제거)
        /// </summary>
        /// <param name="avatarId">제거하려는 아바타ID</param>
        /// <returns></returns>
        public static bool DestroyAvatar(long avatarId)
        {
            // Returns false when there is no client field scene or the scene has no action script
            // controller for the ID, and true when one is found.
            if (null == JFieldScene.ClientInstance)
                return false;

            JAvatarActionScriptController controller = JFieldScene.ClientInstance.FindAvatarActionScriptController(avatarId);
            if (null == controller)
                return false;

            return true;
        }
        #endregion

        #region GamePawn Methods
        public static async Task<JGamePawn> LoadGamePawnAsync(JNetData_GamePawn netPawn, JNetData_SkillInventory netSkillInven = null, JNetData_ItemInventory netItemInven = null, JFieldScene fieldScene = null)
        {
            // Avatar net data is fully loaded with the default net role; any other pawn type only
            // updates an existing field object and yields null.
            if (netPawn is JNetData_Avatar netData_Avatar)
                return await LoadAvatarAsync(new JAvatarCreationOption(netData_Avatar, netSkillInven, netItemInven));
            else
            {
                //replication
                if (fieldScene != null)
                {
                    // Replication: when the pawn ID matches a field object in the scene, that
                    // object takes the new net data, position and rotation. A pawn with no match
                    // is skipped.
                    JFieldObject foGP = fieldScene.FindGamePawn(netPawn.GamePawnID) as JFieldObject;
                    if (foGP != null)
                    {
                        foGP.NetData = netPawn;
                        foGP.Position = netPawn.Position;
                        foGP.Rotation = netPawn.Rotation;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An empty list yields an empty array; slots for non-avatar pawns or failed avatar loads
        /// hold null.
        /// </summary>
        public static async Task<JGamePawn[]> LoadGamePawnsAsync(List<JNetData_GamePawn> netPawns, JFieldScene fieldScene = null)
        {
            JGamePawn[] gamePawns = new JGamePawn[netPawns.Count];
            Task<JGamePawn>[] loadTasks = new Task<JGamePawn>[netPawns.Count];

            // All loads are started before any is awaited, so they run concurrently.
            for (int i = 0; i < netPawns.Count; i++)
            {
                loadTasks[i] = LoadGamePawnAsync(netPawns[i], fieldScene: fieldScene);
            }

            // If any load throws, awaiting WhenAll rethrows and no array is returned.
            await Task.WhenAll(loadTasks);

            // Results are collected by index, so gamePawns[i] matches netPawns[i] whatever order
            // the loads finish in.
            for (int i = 0; i < loadTasks.Length; i++)
            {
                gamePawns[i] = loadTasks[i].Result;
            }

            return gamePawns;
        }
        #endregion

        #region Avatar impl - Private
        /// <summary>
        /// 1). Avatar를 Load 하고, 관련 구성요소의 초기화를 진행
        /// </summary>
        /// <param name="creationOption"></param>
        /// <returns></returns>
        static async Task<JAvatar> loadAvatarImpl01_LoadAsset(JAvatarCreationOption creationOption)
        {
            // Stage 1: reuse an avatar that is already in the scene if possible, otherwise
            // instantiate a new one.
            JNetData_Avatar netAvatar = creationOption.NetAvatar;
            JActionScript actionScript = creationOption.ActionScript;
            Int64 avatarId = netAvatar.ValidAvatarId;

            // A reused avatar skips instantiation entirely, including the GameObject activation
            // and the JAvatar lookup below.
            JAvatar avatar = loadAvatarImpl_ReuseAssets(netAvatar, creationOption.ReuseAsset, creationOption.NetAvatar.MaskFlags);
            if (null == avatar)
            {
                // A null from instantiation, such as a missing asset, yields a null result.
                GameObject go = await loadAvatarImpl_Instantiate(netAvatar, actionScript, creationOption.AssetLoadType, creationOption.OwnerUser, creationOption.ParentTM, true);
                if (null == go)
                    return null;
                // Activated before the JAvatar component is fetched.
                go.SetActive(true);
                avatar = go.GetOrAddComponent<JAvatar>();
            }
            // Both reused and new avatars are marked Loading here.
            avatar.LoadingState = eLoadingState.Loading;

            return avatar;
        }

        /// <summary>
        /// [재사용 로직] 이미 존재하는 Actor는 recycle 한다.
        /// 1. 이미 같은 키의 actor가 있다면 먼저 State를 받아오고
        /// 2. ReuseActor 가능한 상태면 Done. 씬에 존재하는 동료몹을 재사용한다.
        /// 3. 안되면 새로 생성
        /// </summary>
        /// <param name="netAvatar"></param>
        /// <param name="reuseAsset"></param>
        /// <returns></returns>
        static JAvatar loadAvatarImpl_ReuseAssets(JNetData_Avatar netAvatar, bool reuseAsset, int flagMask)
        {
            // Reuse applies only on a client with a field scene, an avatar already registered
            // under the same ValidAvatarId, and ReuseAvatar accepting the new net data; otherwise
            // null is returned and the caller instantiates.
            if (JEngineBase.IsNetServer)
                return null;

            if (null == JFieldScene.ClientInstance)
                return null;

            JAvatar avatar = JFieldScene.ClientInstance.FindAvatar(netAvatar.ValidAvatarId);
            if (null == avatar)
                return null;

            if (!avatar.ReuseAvatar(netAvatar, reuseAsset, flagMask))
                return null;

            return avatar;
        }

        /// <summary>
        /// avatar 생성
        /// </summary>
        /// <returns></returns>
        static async Task<GameObject> loadAvatarImpl_Instantiate(JNetData_Avatar netAvatar, JActionScript actionScript, eAssetLoadType assetLoadType, JUser ownerUser, Transform parentTM, bool newAvatar)
        {
            // Prefabs are loaded only for a client or snapshot session with a non-Runtime load
            // type; every other case creates a bare GameObject named after the avatar.
            GameObject go = null;
            GameObject goPrefab = null;
            Vector3 pos = netAvatar.Position;
            float rotY = netAvatar.RotationY;
            string prefabName = actionScript.Resource.AddressableAsset;

            // Example: on a client with Async, the prefab is loaded with LoadAsync, then
            // instantiated at the net position with only the Y rotation applied, under parentTM.
            if ((JEngineBase.IsNetClient || JEngineBase.IsNetSyncSnapshot) && eAssetLoadType.Runtime != assetLoadType)
            {
                JAsset asset = GetAsset(eAssetType.AddressableAsset, prefabName);
                if (null == asset)
                    return null;

                // The prefab load and the GPU instancing hook run only the first time the asset is
                // used; later calls go straight to InstantiateAsync.
                if (false == asset.IsLoaded)
                {
                    if (eAssetLoadType.Async == assetLoadType)
                    {
                        goPrefab = await asset.LoadAsync<GameObject>();
                    }
                    else if (eAssetLoadType.Sync == assetLoadType)
                    {
                        goPrefab = asset.Load<GameObject>();
                    }
                    loadAvatarImpl_GPUInstancing(actionScript, goPrefab);
                }

                // The rotation is rebuilt from RotationY alone, so any X or Z rotation in the net
                // data is dropped.
                go = await asset.InstantiateAsync(pos, Quaternion.Euler(0, rotY, 0), parentTM);
                if (null == go)
                {
                    JLogger.WriteError("캐릭터 생성 실패!! [경로: {0}]", prefabName);
                    return null;
                }
                go.name = netAvatar.AvatarName;
            }
            else
            {
                // This bare object carries no prefab content and receives only the layer and the
                // script components added later.
                go = new GameObject(netAvatar.Name);
            }

            //New Component
            if (newAvatar)
            {
                // Only new avatars get the JAvatar component here; on the server they also receive
                // their owner and the Authority role.
                JAvatar newAvatarScript = go.GetOrAddComponent<JAvatar>();
                if (JEngineBase.IsNetServer)
                {
                    newAvatarScript.OwnerUser = ownerUser;
                    newAvatarScript.NetRole = eNetRole.Authority;
                }
            }

            // The layer number comes from the action script's collision group.
            if (null != go)
            {
                // Layer
                JUtil.SetLayer(go, (int)actionScript.Collision.CollisionGroup);
            }

            return go;
        }

        static void loadAvatarImpl_GPUInstancing(JActionScript actionScript, GameObject prefab)
        {
        }

        /// <summary>
        /// 2). JAvatar에서 관리하는 Component 구성
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="creationOption"></param>
        /// <returns></returns>
        static bool loadAvatarImpl02_AttachBaseComponents(JAvatar avatar, JAvatarCreationOption creationOption)
        {
            // Stage 2: attach the entity components, then create the controller, then apply the
            // net data, then the action script; this order is required because SetActionScript
            // runs on a controller that already holds the net data.
            JNetData_Avatar netAvatar = creationOption.NetAvatar;
            JUser ownerUser = creationOption.OwnerUser;
            JActionScript actionScript = creationOption.ActionScript;

            // JPawnXXXX
            avatar.gameObject.GetOrAddComponent<JAvatarLayer>();

            //Parts Attachment Controller
            JPawnAttachmentController attachController = avatar.GetOrAddEntityComponent<JPawnAttachmentController>();
            // Animator Controller
            JAvatarAnimator avatarAnimator = avatar.GetOrAddEntityComponent<JAvatarAnimator>();
            // Collision
            JAvatarCollisionDetector collisionDetector = avatar.GetOrAddEntityComponent<JAvatarCollisionDetector>();
            // Attribute
            JAvatarStatus avatarStatus = avatar.GetOrAddEntityComponent<JAvatarStatus>();
            // Skill State
            JSkillStateManager jssm = avatar.GetOrAddEntityComponent<JSkillStateManager>();

            // AvatarSkillController
            JAvatarSkillController skillController = avatar.GetOrAddEntityComponent<JAvatarSkillController>();
            // Renderer
            JAvatarRenderer avatarRenderer = avatar.GetOrAddEntityComponent<JAvatarRenderer>();
            // PathFinding
            JAvatarPathFinder pathFinder = avatar.GetOrAddEntityComponent<JAvatarPathFinder>();

            // Locomotion
            if (!creationOption.Lobby)
                avatar.GetOrAddEntityComponent<JAvatarLocomotion>();

            // Player-only additions for field avatars: snapshot input under snapshot sync, and a
            // client camera only when the session is both server and snapshot.
            if (!creationOption.Lobby && netAvatar.ControllerType == eAvatarControllerType.Player)
            {
                if (JEngineBase.IsNetSyncSnapshot)
                    avatar.GetOrAddEntityComponent<JAvatarPlayerInput_NetSnapshot>();

                // 나의 플레이어
                if (JEngineBase.IsNetServer && JEngineBase.IsNetSyncSnapshot)
                {
                    JClientCamera.Make(avatar);
                }
            }

            // Stays null for lobby avatars, and also when AttachActionScriptController declines,
            // in which case the SetActionScript step below is skipped.
            JAvatarActionScriptController actionScriptController = null;
            if (!creationOption.Lobby)
                actionScriptController = AttachActionScriptController(avatar, creationOption);

            // Runs after the controller is attached and before the action script is assigned.
            avatar.InitNetData(netAvatar, creationOption.NetSkillInven, creationOption.NetItemInven, creationOption.NetQuickSlots);

            // ActionScript를 재할당
            if (null != actionScriptController)
            {
                // On failure the avatar's controller is looked up through DestroyAvatar, and the
                // load returns false, so LoadAvatarAsync yields null.
                if (!actionScriptController.SetActionScript(actionScript))
                {
                    DestroyAvatar(avatar.AvatarID);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates at most one action script controller per avatar; an existing controller logs an
        /// error and yields null.
        /// </summary>
        public static JAvatarActionScriptController AttachActionScriptController(JAvatar avatar, JAvatarCreationOption creationOption)
        {
            Int64 avatarGuid = avatar.Guid;
            JAvatarActionScriptController controller = avatar.ActionScriptController;
            eAvatarControllerType controllerType = creationOption.NetAvatar.ControllerType;

            if (null != controller)
            {
                JLogger.WriteError("생성하려는 컨트롤러가 이미 존재합니다. !! [{0}]", avatarGuid);
                return null;
            }

            // The net role is set before the controller is chosen, and the PC instance check below
            // reads the same role from the creation option.
            avatar.NetRole = creationOption.NetRole;

            // Only the AI and Player controller types get a controller; the None type used by
            // lobby avatars leaves it null.
            if (controllerType == eAvatarControllerType.AI)
            {
                controller = avatar.GetOrAddEntityComponent<JAvatarActionScriptAIController>();
            }
            else if (controllerType == eAvatarControllerType.Player)
            {
                controller = avatar.GetOrAddEntityComponent<JAvatarActionScriptPCController>();
                // A player controlled on this machine (LocalAuthority, the client's own avatar) or
                // with authority sets the static PC controller instance. Each such player created
                // replaces the previous one.
                if (creationOption.NetRole >= eNetRole.LocalAuthority)
                    JAvatarActionScriptPCController.Instance = controller as JAvatarActionScriptPCController;
            }

            // Registers the new avatar as a child of ParentAvatar, and records the parent's ID on
            // the new avatar.
            if (null != creationOption.ParentAvatar)
            {
                creationOption.ParentAvatar.AddChildAvatar(controller.AvatarGuid);
                controller.Avatar.SetParentID(creationOption.ParentAvatar.AvatarID);
            }

            // The mask flags from the net data become the avatar's character flags.
            avatar.AvatarStatus.SetCharacterFlag(creationOption.NetAvatar.MaskFlags);

            return controller;
        }

        /// <summary>
        /// 4). Avatar 리소스(Effect, Item...) 추가적인 구성요소를 처리
        /// </summary>
        /// <param name="creationOption"></param>
        /// <returns></returns>
        static async Task loadAvatarImpl03_AdditionalResources(JAvatar avatar, JAvatarCreationOption creationOption)
        {
            // Stage 3: equipment first, then everything a lobby avatar does not need.
            JAvatarAnimator avatarAnimator = avatar.AvatarAnimator;
            JAvatarRenderer avatarRenderer = avatar.AvatarRenderer;

            JDataInfo_Avatar diAvatar = avatar.DataInfo;
            bool lobby = creationOption.Lobby;

            // Equipment is loaded only for player-controlled avatars and never with the Runtime
            // load type.
            if (avatar.IsPlayerControllerType)
            {
                if (eAssetLoadType.Runtime != creationOption.AssetLoadType)
                    await LoadAllEquipItemsAsync(avatar, creationOption.AssetLoadType);
            }

            // Lobby avatars stop here, after their equipment.
            if (lobby)
                return;

            // Bone scale, effect preloads, trails, render settings, ragdoll and physics bones all
            // come from this avatar's action script.
            JActionScript actionScript = avatar.ActionScript;
            avatarAnimator.ApplyBoneScale(actionScript);

            // Preload
            actionScript.Effect.PreloadEffects.ForEach(e =>
            {
                PreloadEffect(e);
            });

            // 피벗 트레일..
            avatarRenderer.LoadFrameEventSwordTrail();

            // RenderSetting...
            avatarRenderer.InitAllRenderSetting();
            avatarRenderer.SetAllItemEffects();

            // RagDoll...
            avatarAnimator.LoadPhysicsScene();

            // 피직스 본 정보 설정
            foreach (JCollisionInfo collInfo in actionScript.Collision.CollisionInfos)
            {
                // Only collision infos with actor group 0 are mapped to physics bones here.
                if (collInfo.m_nActorGroupID == 0) // Physics의 Bone 별도 지정
                {
                    // An index of -1 is resolved by shape name and written back into the collision
                    // info. Example: index -1 with the bone found at 5 stores 5, so later avatars
                    // that share this action script skip the lookup.
                    collInfo.m_nNxActorIndex = (collInfo.m_nNxActorIndex == -1 ? avatarAnimator.FindBoneActorIndex(collInfo.m_strShapeName) : collInfo.m_nNxActorIndex);
                    // A bone that cannot be found keeps -1 and is not registered.
                    if (collInfo.m_nNxActorIndex != -1)
                        avatarAnimator.SetPhysicsBoneActorInfo(collInfo.m_nNxActorIndex, (int)collInfo.m_CollisionType, collInfo.m_fDamageRate, (int)collInfo.m_JointType);
                }
            }

            // Only the Bake GPU instance type turns on GPU instancing for the renderer.
            if (actionScript.RenderOption.GPUInstanceType == eActionScriptGpuInstanceType.Bake)
            {
                avatar.AvatarRenderer.SetGpuInstance(true);
            }

            // The separate physics body is loaded last; its returned GameObject is not used here.
            if (actionScript.PhysicsBody.Active)
                await loadAvatarImpl_PhysicsBody(actionScript, avatar);
        }

        /// <summary>
        /// Builds the separate physics body object and links it to the avatar; the Active check is
        /// repeated so the method can also be called on its own.
        /// </summary>
        static async Task<GameObject> loadAvatarImpl_PhysicsBody(JActionScript actionScript, JAvatar avatar)
        {
            // Returns null, leaving the avatar without a physics body, when the body is inactive,
            // the asset is missing or instantiation fails.
            if (!actionScript.PhysicsBody.Active)
                return null;

            string prefabName = actionScript.PhysicsBody.PrefabName;
            JAsset asset = GetAsset(eAssetType.AddressableAsset, prefabName);
            if (null == asset)
                return null;

            if (false == asset.IsLoaded)
                await asset.LoadAsync<GameObject>();

            // Instantiated at the avatar's current pose with no parent; the link back to the
            // avatar goes through AvatarRoot.
            GameObject go = await asset.InstantiateAsync(avatar.Position, avatar.Rotation, null);
            if (null == go)
            {
                JLogger.WriteError("캐릭터 생성 실패!! [경로: {0}]", prefabName);
                return null;
            }

            // Each side refers to the other: the body's AvatarRoot is the avatar's transform, and
            // the avatar's PhysicsBody is this component.
            JAvatarPhysicsBody physicsBody = go.GetOrAddComponent<JAvatarPhysicsBody>();
            physicsBody.Setting.AvatarRoot = avatar.transform;
            avatar.PhysicsBody = physicsBody;

            return go;
        }

        /// <summary>
        /// 5). Avatar의 초기 상태(교체, 위치 설정 등)를 처리
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="creationOption"></param>
        static void loadAvatarImpl04_InitAvatarState(JAvatar avatar, JAvatarCreationOption creationOption)
        {
            // Stage 4, for field avatars only: apply the base action chart, then mark the avatar
            // as initialized.
            avatar.ChangeBaseActionChart(true, true);
            avatar.IsInitialized = true;
        }

        /// <summary>
        /// 모든 장비아이템 장착처리 (롤백을 위한 아이템 장착 데이터 교체 작업 지원)
        /// </summary>
        /// <param name="avatar"></param>
        /// <param name="assetLoadType"></param>
        /// <returns></returns>
        public static async Task LoadAllEquipItemsAsync(JAvatar avatar, eAssetLoadType assetLoadType)
        {
            // Does nothing unless the avatar has both an item inventory component and inventory
            // net data.
            JAvatarItemInventory itemInventory = avatar.ItemInventory;
            JNetData_ItemInventory netInven = avatar.NetItemInventory;
            if (null == itemInventory || null == netInven)
                return;

            // The net data is set on the inventory before any equip call runs.
            itemInventory.SetNetData(netInven);

            // Equips run one at a time in EquipItems order, and empty slots are skipped.
            foreach (var netItem in netInven.EquipItems)
            {
                if (null == netItem) continue;
                // The item's SlotIndex is cast straight to an equip slot.
                await itemInventory.EquipItemAsync((eEquipItemSlot)netItem.SlotIndex, netItem, false, false);
            }
        }

        #endregion

        #region Item
        /// <summary>
        /// Creates the item object, adds component T, sets its net data, and for a two-handed
        /// weapon also creates a second-hand copy.
        /// </summary>
        public static async Task<T> LoadItemAsync<T>(Transform parentTM, JNetData_Item netItem) where T : JItem
        {
            JDataInfo_Item diItem = netItem.DataInfo;

            string prefabName = diItem.PrefabName;
            GameObject go = null;
            // Prefab handling applies only for a client or snapshot session with a non-empty
            // prefab name; every other case creates a bare GameObject named after the item.
            if (!string.IsNullOrEmpty(prefabName) && (JEngineBase.IsNetClient || JEngineBase.IsNetSyncSnapshot))
            {
                // With UsingEquipItemPrefab the prefab is instantiated at the origin; otherwise an
                // existing object is found under parentTM by the prefab name and reused.
                if (JGameBase.UsingEquipItemPrefab)
                {
                    string strPath = string.Format("{0}", prefabName);
                    go = await InstantiateAsync(eAssetType.AddressableAsset, strPath, Vector3.zero, Quaternion.identity);
                }
                else
                    go = JUtil.FindGameObject(parentTM, prefabName);

                // A missing prefab or missing child logs an error and yields null.
                if (null == go)
                {
                    JLogger.WriteError("아이템 프리팹이름 생성 실패..!! [아이템: {0}/{1}]", diItem.Key, prefabName);
                    return null;
                }
                go.SetActive(true);
            }
            else
            {
                // This bare object receives only the component T and the net data below.
                go = new GameObject(diItem.Name);
            }

            //- Component
            T item = go.GetOrAddComponent<T>();
            item.NetData = netItem;

            // The copy is made after T and its net data are on go, so Unity's Instantiate carries
            // them over to the copy.
            GameObject goSecHand = null;
            if (netItem.IsTwoHandWeapon)
                goSecHand = GameObject.Instantiate(go);

            if (null != goSecHand)
            {
                // The copy is attached through the custom socket named "LeftHandSoket".
                item.SecondHandItem = goSecHand.GetOrAddComponent<JSecondHandItem>();
                item.SecondHandItem.AttachmentSetting.AttachmentType = eAttachmentType.Custom;
                item.SecondHandItem.AttachmentSetting.AttachmentCustomSocketName = "LeftHandSoket";
            }

            return item;
        }

        /// <summary>
        /// 아이템을 제거한다.
        /// </summary>
        /// <param name="item"></param>
        public static void UnloadItem(JItem item)
        {
            // Must match the mode LoadItemAsync used: instantiated prefabs are destroyed, while
            // found scene children are only deactivated so they can be found and reused later.
            if (null == item)
                return;

            //- 아이템 Instantiate 방식으로 변경 시 UnLoadItem 시에는 파괴하는 방식으로 변경한다.
            if (JGameBase.UsingEquipItemPrefab)
            {
                // The second-hand copy is destroyed first, then the item's own object.
                if (null != item.SecondHandItem)
                {
                    GameObject.Destroy(item.SecondHandItem.gameObject);
                }
                GameObject.Destroy(item.gameObject);
            }
            else
            {
                // In the find-and-reuse mode both objects are only hidden, and the second hand is
                // hidden first.
                if (null != item.SecondHandItem)
                    item.SecondHandItem.gameObject.SetActive(false);
                item.gameObject.SetActive(false);
            }
        }
        #endregion

        #region Item Mesh Settings (로비 캐릭터)
        /// <summary>
        /// Collects the mesh names for a PC avatar's custom hair slots from its hair style; the
        /// second list in the result is returned empty.
        /// </summary>
        private static (List<string> initMeshNames, List<JDataInfo_Item> customChangeItems) findInitMeshNames_PCAvatar(JAvatarActionScriptPCController pControlPC)
        {
            string addMesh = "";
            List<string> initMeshNames = new List<string>();
            List<JDataInfo_Item> customChangeItems = new List<JDataInfo_Item>();
            JActionScript actionScript = pControlPC.ActionScript;

            // One entry per custom hair slot, indexed by slot number.
            string[] customItemKeys = new string[(int)eCustomHairMeshSlot.MAX_CUSTOM];

            // 모델링팀 - 헤어는 슬롯에고정이 아ㄴ니고 스타일로 변경
            addMesh = JGameDataInfoManager.FindCustomHairMeshFile(pControlPC.GetHairStyle());
            // The slot index is parsed from token 1 of the hair mesh name, as GetToken splits it,
            // and the whole name is stored in that slot.
            int tmpSlot = -1;
            if (!addMesh.IsEmpty())
            {
                int.TryParse(addMesh.GetToken(1), out tmpSlot);
                customItemKeys[tmpSlot] = addMesh;
            }

            // 기본 파일 갱신
            for (int i = 0; i < (int)eCustomHairMeshSlot.MAX_CUSTOM; ++i)
            {
                // Only slots that hold a name are added, in slot order.
                if (!string.IsNullOrEmpty(customItemKeys[i]))
                    initMeshNames.Add(customItemKeys[i]);
            }

            return (initMeshNames, customChangeItems);
        }
        #endregion

        #region FieldItem
        /// <summary>
        /// FieldItem을 프리팹에서 로드하여 생성 및 구성
        /// </summary>
        /// <param name="netdata"></param>
        /// <param name="parentTM"></param>
        /// <param name="assetLoadType"></param>
        /// <returns></returns>
        public static async Task<JFieldItem> InstantiateFieldItem(
            JNetData_FieldItem netdata,
            Transform parentTM,
            eAssetLoadType assetLoadType = eAssetLoadType.Async)
        {
            // Works like avatar instantiation: client or snapshot sessions with a non-Runtime load
            // type use the prefab, and every other case creates a bare named object.
            GameObject go = null;

            JDataInfo_Item diItem = netdata.DataInfo;
            string itemName = netdata.Name;
            string prefabName = diItem.PrefabName;

            if ((JEngineBase.IsNetClient || JEngineBase.IsNetSyncSnapshot) && eAssetLoadType.Runtime != assetLoadType)
            {
                JAsset asset = GetAsset(eAssetType.AddressableAsset, prefabName);
                if (null == asset)
                    return null;

                // The prefab is loaded only on first use; the sync path ignores the returned
                // object because InstantiateAsync works from the asset.
                if (false == asset.IsLoaded)
                {
                    if (eAssetLoadType.Async == assetLoadType)
                    {
                        await asset.LoadAsync<GameObject>();
                    }
                    else if (eAssetLoadType.Sync == assetLoadType)
                    {
                        asset.Load<GameObject>();
                    }
                }

                // Placed with the field item's own position and full rotation under parentTM.
                go = await asset.InstantiateAsync(netdata.Position, netdata.Rotation, parentTM);
                if (null == go)
                {
                    JLogger.WriteError("아이템 생성 실패!! [경로: {0}]", prefabName);
                    return null;
                }
                go.name = itemName;
            }
            else
            {
                // This bare object still gets the JFieldItem component, the net data and the layer
                // below.
                go = new GameObject(itemName);
            }

            //New Component
            JFieldItem fieldItemScript = go.GetOrAddComponent<JFieldItem>();
            // netItem --> Set [DataInfo_Item]
            fieldItemScript.NetData = netdata.NetItem;

            // Every field item is put on layer 10.
            JUtil.SetLayer(go, 10); // Item

            // The component is returned, not the GameObject.
            return fieldItemScript;
        }
        #endregion

        #region Effect
        /// <summary>
        /// 이펙트 프리로드
        /// </summary>
        /// <param name="effectFilename"></param>
        public static void PreloadEffect(string effectFilename)
        {

        }

        /// <summary>
        /// 이펙트 언로드
        /// </summary>
        public static void UnloadEffect()
        {
        }

        public static void ReleasePreloadEffects()
        {
        }
        #endregion

        #region Mesh
        public static async Task<GameObject> LoadMeshAsync(string meshFilename)
        {
            await Task.Delay(0);
            return null;
        }

        #endregion
    }
}
