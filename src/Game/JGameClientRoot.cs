/*
 * Serves as the client-side game root: Awake publishes the static Instance, loads data tables,
 * registers global events, prepares the HUD root and physics mode, optionally starts an asset
 * patch download, and last awaits a virtual preload. When JGameBase.IsDivergent, automatic physics
 * is turned off and FixedUpdate steps physics by hand, wrapping Physics.Simulate between the
 * BeforeFixedUpdate and AfterFixedUpdate hooks of lobby or field avatar bodies. A patch download
 * holds back the start scene until its completion callback changes scene and turns the patch
 * system off, and FixedUpdate shows progress meanwhile. The class also builds scenes and users by
 * type and tries the game net client first for sign-up and login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using log4net;
using System.Threading.Tasks;
using Zensator.Network;

namespace Zensator.Game
{
    /// <summary>
    /// Game-layer client root; the nested setting classes marked Serializable show their public
    /// fields in the Unity inspector, while NWebSetting and NGPUInstancer carry no such attribute.
    /// </summary>
    public class JGameClientRoot : JClientRoot
    {
        #region Contents
        [Serializable]
        public class NGameEngineSetting
        {
            public Pathfinding.RVO.RVOSimulator      RVOSimulatorRoot;
            /// <summary>
            /// Default of 3000 units, read and written through the ObjectRenderDistance property
            /// further down.
            /// </summary>
            public float ObjectRenderDistance = 3000f;
        }
        public NGameEngineSetting GameEngineSetting = new NGameEngineSetting();

        [Serializable]
        public class NGameSetting
        {
            public bool FieldCursorVisible;
            public string StartFieldName = "Test_InstanceField";
        }
        public NGameSetting GameSetting = new NGameSetting();

        [Serializable]
        public class NGameDebugSetting
        {
            public bool SkipLobby;
            public bool DrawGizmo = true;
            public eTestAvatarType TestAvatarType;
        }
        public NGameDebugSetting GameDebugSetting = new NGameDebugSetting();

        [Serializable]
        public class NGuiSetting
        {
            public GameObject WindowFieldPrefab;
        }
        public NGuiSetting GuiSetting = new NGuiSetting();

        [Serializable]
        public class NHudSetting
        {
            public eHudType HudType = eHudType.None;
            /// <summary>
            /// Left null here, it is created under the canvas root by initGameEngine.
            /// </summary>
            public Transform HudRoot = null;
            public string BaseInfoPrefabName;
            public string AbnormalPrefabName;
        }
        public NHudSetting HudSetting = new NHudSetting();

        public class NWebSetting
        {
            public JSignalRHubCenter SignalRHubCenter;
        }
        public NWebSetting WebSetting = new NWebSetting();

        [Serializable]
        public class NPatchSetting
        {
            /// <summary>
            /// When false, DownloadAllAssets returns at once and updatePatchSystem does nothing.
            /// </summary>
            public bool      UsingPatchSystem = false;
            public GameObject Root;
            public Image     ProgressBar;
            public Text      ProgressValue;
            /// <summary>
            /// Asset group names handed to JAsset.DownloadAllAssets; defaults to the single entry
            /// "default".
            /// </summary>
            public string[]  AssetNames = new string[]{ "default" };
        }
        public NPatchSetting PatchSetting = new NPatchSetting();

        public class NGPUInstancer
        {
            public Dictionary<string, Dictionary<string, long>> CrowdBakeMotionNames = new Dictionary<string, Dictionary<string, long>>();
        }
        public NGPUInstancer GPUInstancer = new NGPUInstancer();
        #endregion
        #region Properties
        /// <summary>
        /// Assigned first in Awake, so it stays null until this component has awakened; other
        /// classes read settings such as GameDebugSetting through it.
        /// </summary>
        public static JGameClientRoot Instance;

        public  JSignalRHubCenter SignalRHubCenter => WebSetting.SignalRHubCenter;
        #endregion
        #region Startup System
        /// <summary>
        /// Instance and the data tables are ready before base.Awake runs; the preload is awaited
        /// last, so Awake hands control back to Unity at that await and the preload finishes later.
        /// </summary>
        public override async void Awake()
        {
            Instance = this;
            loadDataInfoAll();

            base.Awake();
            registerEvents();
            initGameEngine();
            DownloadAllAssets();

            await preloadDefaultDatas();
        }

        public override void Start()
        {
            base.Start();

            // The RVO simulator object is only enabled here in Start, after Awake's setup; an
            // unassigned simulator is skipped by the null-conditional.
            GameEngineSetting.RVOSimulatorRoot?.gameObject.SetActive(true);
        }

        /// <summary>
        /// Each fixed step refreshes patch progress; in divergent mode, where initGameEngine turned
        /// off Physics.autoSimulation, the lobby and then the field are stepped, and each of those
        /// calls runs its own Physics.Simulate when its scene exists.
        /// </summary>
        public void FixedUpdate()
        {
            updatePatchSystem();

            if (JGameBase.IsDivergent)
            {
                update_LobbyPhysicsBody();
                update_FieldPhysicsBody();
            }
        }

        protected void loadDataInfoAll()
        {
            JGameDataInfoManager.LoadAll();
        }

        /// <summary>
        /// Nothing to preload by default; a game's root overrides it.
        /// </summary>
        protected virtual Task preloadDefaultDatas()
        {
            return Task.CompletedTask;
        }

        protected void registerEvents()
        {
            // Both handlers are registered with the Destroy auto-remove mode.
            this.RegisterGlobalEvent<JAppMode>(JEvents.OnAppModeInitialized, OnEvent_GameModeInitialized, eEntityEventAutoRemove.Destroy);
            this.RegisterGlobalEvent<GameObject>(JEvents.OnGameObjectAssetLoaded, OnGameObjectAssetLoaded, eEntityEventAutoRemove.Destroy);
            // Any window that gains focus turns off mouse input processing on the PC avatar
            // controller, if one exists; this static hook is assigned, not chained, so a later
            // assignment replaces it.
            JWindow_base.OnFocusWindow = window =>
            {
                JAvatarActionScriptPCController.Instance?.SetMouseProcessInput(false);
            };
        }

        protected void initGameEngine()
        {
            // A HudRoot rect transform is created under the canvas root only when none was
            // assigned in the inspector.
            if (null == HudSetting.HudRoot)
            {
                HudSetting.HudRoot = JUtil.NewRectTransform("HudRoot", ClientSetting.CanvasRoot.transform);
            }
            if (JGameBase.IsDivergent)
            {
                // From here on physics only advances through the Physics.Simulate calls in the
                // update_ methods.
                Physics.autoSimulation = false;
            }
            // Installs a virtual content server as the web-message handler when configured,
            // without replacing a handler already set.
            if (ContentServerSetting.UsingVirtualContentServer && null == JBestWebRequest.CustomWebMessageHandler)
            {
                JBestWebRequest.CustomWebMessageHandler = new JVirtualContentServer();
            }
        }

        public virtual void InitNetDatas_SingleMode()
        {
        }
        #endregion

        #region Patch System
        /// <summary>
        /// The start scene is held back by blanking StartSceneName and the patch UI is shown; on
        /// completion the saved scene is loaded, the patch UI destroyed and UsingPatchSystem
        /// cleared so updatePatchSystem stops touching the destroyed UI.
        /// </summary>
        public void DownloadAllAssets()
        {
            if (false == PatchSetting.UsingPatchSystem) { return; }

            var startScene = SceneManager.BaseSetting.StartSceneName;
            SceneManager.BaseSetting.StartSceneName = "";
            PatchSetting.Root.SetActive(true);
            JAsset.DownloadAllAssets(PatchSetting.AssetNames.ToList(),
                () =>
                {
                    SceneManager.ChangeScene(startScene).WrapErrors();
                    GameObject.Destroy(PatchSetting.Root);
                    PatchSetting.UsingPatchSystem = false;
                });
        }

        protected void updatePatchSystem()
        {
            if (PatchSetting.UsingPatchSystem && PatchSetting.Root.activeSelf)
            {
                var percent = JAsset.GetDownloadPercent();
                PatchSetting.ProgressBar.fillAmount = percent;
                // Percent is a 0..1 fraction: 0.456 fills the bar to 0.456 and the "0" format
                // rounds 45.6 to show "46%".
                PatchSetting.ProgressValue.text = $"{(percent * 100):0}%";
            }
        }
        #endregion

        #region Factory
        /// <summary>
        /// Scene types not listed fall through and return null.
        /// </summary>
        public override JScene CreateScene(eSceneType sceneType)
        {
            switch (sceneType)
            {
                case eSceneType.InstanceGame:
                    return JEntity.NewEntity<JInstanceGameScene>();
                case eSceneType.InstanceField:
                    return JEntity.NewEntity<JInstanceFieldScene>();
                case eSceneType.TileField:
                    return JEntity.NewEntity<JTileFieldScene>();
            }
            return null;
        }

        /// <summary>
        /// Takes the game-specific net data type; a game instance is initialized only if
        /// NewDefaultEntity did not already leave the user with an AppInstance.
        /// </summary>
        public virtual JUser NewUser(JNetData_User netUser = null)
        {
            JGameUser user = null;
            JEntity.NewDefaultEntity(ref user, this);
            user.NetData = netUser;
            if (null == user.AppInstance)
            {
                user.InitializeGameInstance();
            }
            return user;
        }

        /// <summary>
        /// The base-typed override casts with as, so net data of any other type leaves NetData
        /// null; a supplied appInstance is kept, otherwise a new game instance is initialized.
        /// </summary>
        public override JUser NewUser(JNetData_UserBase netUser = null, JAppInstance appInstance = null)
        {
            JGameUser user = null;
            JEntity.NewDefaultEntity(ref user, this);
            user.NetData = netUser as JNetData_User;
            user.AppInstance = appInstance;
            if (null == user.AppInstance)
            {
                user.InitializeGameInstance();
            }
            return user;
        }

        #endregion

        #region Events
        public void OnEvent_GameModeInitialized(JAppMode gameMode)
        {
        }

        public virtual void OnLoad_MyAvatar(JAvatar myAvatar)
        {
            // Registers the avatar with the client game mode and uses its AvatarID as the
            // controlled player ID for messages.
            JGameMode.ClientInstance.SetMyAvatar(myAvatar);
            JMessageManager.SetControlPlayerID(myAvatar.AvatarID);
        }
        #endregion

        #region Assets
        public virtual void OnGameObjectAssetLoaded(GameObject go)
        {
        }
        #endregion

        #region Network - User
        /// <summary>
        /// The game net client is tried first; only the exact result "NotSupported" falls back to
        /// the base implementation, and every other string is returned unchanged.
        /// </summary>
        public override async Task<string> SignUpAsync(JNetData_UserBase netUser)
        {
            var result = await JGameNetClient.SignUp(netUser);
            if ("NotSupported" == result)
            {
                result = await base.SignUpAsync(netUser);
            }
            return result;
        }

        /// <summary>
        /// Same fallback as SignUpAsync; the game login always passes eTestAvatarType.None.
        /// </summary>
        public override async Task<string> LoginAsync(string loginId, string password)
        {
            var result = await JGameNetClient.Login(loginId, password, eTestAvatarType.None);
            if ("NotSupported" == result)
            {
                result = await base.LoginAsync(loginId, password);
            }
            return result;
        }
        #endregion

        #region WindowField
        /// <summary>
        /// No field window in the base; games override it.
        /// </summary>
        public virtual Task OpenFieldWindow(bool village)
        {
            return Task.CompletedTask;
        }

        public virtual void CloseFieldWindow()
        {
        }
        #endregion

        #region Hud
        public virtual void ClearHeadUpDisplays()
        {
            // Clears the default canvas of the HUD manager singleton.
            JEntitySingleton<JHeadUpDisplayManager>.Instance.DefaultHudCanvas.Clear();
        }
        #endregion
        #region UpdateSystem
        /// <summary>
        /// Runs only when a lobby scene exists whose avatar has a physics body; the animator
        /// advances first, then one physics step is bracketed by the body's before and after hooks.
        /// </summary>
        private void update_LobbyPhysicsBody()
        {
            if (null == JScene_Lobby.ClientInstance)
            {
                return;
            }

            var lobbyAvatar = JScene_Lobby.ClientInstance.LobbyAvatar;
            var pb = null != lobbyAvatar ? lobbyAvatar.PhysicsBody : null;
            if (null == pb)
            {
                return;
            }

            lobbyAvatar.AvatarAnimator?.UpdateAnimator(Time.fixedDeltaTime);
            pb.BeforeFixedUpdate();
            Physics.Simulate(Time.fixedDeltaTime);
            pb.AfterFixedUpdate();
        }

        /// <summary>
        /// All field avatars that have a physics body get BeforeFixedUpdate, then one
        /// Physics.Simulate for the whole scene, then AfterFixedUpdate.
        /// </summary>
        private void update_FieldPhysicsBody()
        {
            if (null == JFieldScene.ClientInstance)
            {
                return;
            }

            var pbs = JFieldScene.ClientInstance.Avatars.Select(avatar => avatar.PhysicsBody).Where(pb => pb != null);
            pbs.ForEach(pb => pb.BeforeFixedUpdate());
            Physics.Simulate(Time.fixedDeltaTime);
            pbs.ForEach(pb => pb.AfterFixedUpdate());
        }
        #endregion
        #region Change Scene
        public async Task ChangeToLobbyScene(string lobbySceneName)
        {
            // The loading window is shown before the scene change and closed only after the user's
            // ActivePawn has been cleared.
            var winLoading = await JSingleton<JWindowManager>.Instance.OpenWindowAsync<JWindow_Loading>();
            var instance = JGameInstance.ClientInstance;
            await instance.ChangeScene(lobbySceneName);
            instance.MyUser.ActivePawn = null;
            winLoading.CloseWindow();
        }
        #endregion

        public bool MotionBlurFocusAvatar { get; set; }
        public bool MotionBlurCenter      { get; set; }
        /// <summary>
        /// Passes straight through to GameEngineSetting, so the inspector value and this property
        /// share one store.
        /// </summary>
        public float ObjectRenderDistance { get { return GameEngineSetting.ObjectRenderDistance; } set { GameEngineSetting.ObjectRenderDistance = value; } }

        public void LoadBakeGPUInstanceDatas(string filename)
        {
        }

        public bool IsNeedBakeGPUInstanceMotion(GameObject prefab, JActionScript actionScript)
        {
            var renderableInfo = actionScript.RenderOption.GPUInstanceType;
            return false;
        }

        public void BakeGPUInstanceMotion(GameObject prefab, JActionScript actionScript)
        {
        }

        public void LoadGPUInstanceMotion(GameObject prefab, JActionScript actionScript)
        {
        }
    }
}
