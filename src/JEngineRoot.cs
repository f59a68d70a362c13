/*
 * Sets up the engine root object. Awake publishes the static Instance, seeds the unique index,
 * copies the inspector settings into static JEngineBase, JWebBase, JNetBase and JCsvParser fields,
 * keeps the object across scene loads and builds the managers. Update ticks JTimer, runs the
 * OnUpdate hook and, when FixedFps is positive, sleeps to hold that frame rate. Scene, user and
 * sound lookups go through the Managers references. NewUser creates a user, gives it a game
 * instance if none was passed, and registers it with the user manager.
 */
using UnityEngine;
using Zensator.Network;
using Zensator;
using System;

namespace Zensator
{
        public class JEngineRoot : JEntity
        {
                /// <summary>
                /// Assigned at the start of Awake, so when several roots exist the last one to wake
                /// is the one kept.
                /// </summary>
                public static JEngineRoot Instance;

                public NEngineBaseSetting EngineBaseSetting = new NEngineBaseSetting();
                public NNetworkSetting NetSetting = new NNetworkSetting();
                public NNetworkSnapshotModeSetting NetworkSnapshotModeSetting = new NNetworkSnapshotModeSetting();
                public NContentServerSetting ContentServerSetting = new NContentServerSetting();

                public NManagerReference Managers = new NManagerReference();

                public NCustomEvents CustomEvents = new NCustomEvents();

                /// <summary>
                /// The base root reports itself as a client, so IsServer is false unless a subclass
                /// overrides IsClient.
                /// </summary>
                public virtual bool IsClient { get { return true; } }
                public virtual bool IsServer { get { return !IsClient; } }
                public eNetworkArchitectureType NetworkArchitectureType { get { return NetSetting.NetworkArchitectureType; } }
                /// <summary>
                /// True only for the Multi_WebContent_TcpFieldServer architecture.
                /// </summary>
                public bool UsingContentServer { get { return NetworkArchitectureType == eNetworkArchitectureType.Multi_WebContent_TcpFieldServer; } }
                public bool UsingVirtualFieldServer { get { return NetSetting.UsingVirtualFieldServer; } }
                /// <summary>
                /// Null in this base class.
                /// </summary>
                public virtual JNetPeer DefaultNetPeer { get { return null; } }
                public override JSceneManager SceneManager { get { return Managers.SceneManager; } }
                public override JUserManager UserManager { get { return Managers.UserManager; } }
                public override JSoundManager SoundManager { get { return Managers.SoundManager; } }

                /// <summary>
                /// Recorded at the end of SleepFixedFps. It holds the default DateTime until the
                /// first sleep.
                /// </summary>
                private DateTime _lastUpdateTime;

                public JScene StartScene { get { return SceneManager.StartScene; } }

                public override void Awake()
                {
                        Instance = this;

                        // 로그인 서버에서 유저를 식별할 때 client 고유 값을 사용합니다. 로그인 서버가 복수 개일 경우 중복을 방지합니다.
                        // 중복이 발생하지 않도록 1만 번의 차이가 발생하도록 합니다.
                        JUtil.SetUniqueIndex(JUtil.RandomRange(1, 5000) * 10000);

                        Guid = -1;
                        base.Awake();

                        // Settings are copied into the static fields after base.Awake and before
                        // InitializeManagers, so the flags are already set when the managers are
                        // created.
                        initSettingVaribles();

                        // Keeps the root alive across scene loads.
                        DontDestroyOnLoad(gameObject);

                        InitializeManagers();
                }

                private void initSettingVaribles()
                {
                        // Single mode is on for the Single architecture, and also whenever a
                        // virtual field server is used, whatever the architecture.
                        JEngineBase.IsSingleMode = NetSetting.NetworkArchitectureType == eNetworkArchitectureType.Single || NetSetting.UsingVirtualFieldServer;
                        JEngineBase.NetSyncMode = NetSetting.NetSyncMode;

                        JWebBase.BaseUrl = ContentServerSetting.ContentServerUrl;
                        JEngineBase.IsVirtualContentServer = ContentServerSetting.UsingVirtualContentServer;

                        JNetBase.SimulationMinLag = NetSetting.SimulationMinLag;
                        JNetBase.SimulationMaxLag = NetSetting.SimulationMaxLag;

                        // With a virtual content server, JCsvParser.SettingLoadAsync is switched
                        // off.
                        if (JEngineBase.IsVirtualContentServer)
                        {
                                JCsvParser.SettingLoadAsync = false;
                        }
                }

                public virtual void Start()
                {
                        CustomEvents.OnStart?.Invoke();
                }

                public virtual void Update()
                {
                        // JTimer is ticked first, then the OnUpdate hook runs, then the optional
                        // frame-rate sleep.
                        JTimer.Update();
                        CustomEvents.OnUpdate?.Invoke();
                        // FixedFps defaults to -1, so the sleep is off unless a positive value is
                        // set. Zero also skips it, which keeps SleepFixedFps from dividing by
                        // zero.
                        if (EngineBaseSetting.FixedFps > 0)
                        {
                                SleepFixedFps();
                        }
                }

                public virtual void UpdateInternal()
                {
                }

                /// <summary>
                /// RpcMediator is a plain object linked back to this root. The other four managers
                /// are created with NewDefaultEntity, passing this root.
                /// </summary>
                public virtual void InitializeManagers()
                {
                        Managers.RpcMediator = new JRpcMediator();
                        Managers.RpcMediator.EngineRoot = this;

                        NewDefaultEntity(ref Managers.SceneManager, this);
                        NewDefaultEntity(ref Managers.UserManager, this);
                        NewDefaultEntity(ref Managers.SoundManager, this);
                        NewDefaultEntity(ref Managers.GameRoomManager, this);
                }

                /// <summary>
                /// This base version always builds a JInstanceGameScene under the scene manager,
                /// whatever sceneType is.
                /// </summary>
                public virtual JScene CreateScene(eSceneType sceneType)
                {
                        JInstanceGameScene scene = null;
                        NewDefaultEntity(ref scene, Managers.SceneManager);
                        return scene;
                }

                /// <summary>
                /// Both arguments may be null. With no appInstance, InitializeGameInstance is
                /// called on the user before the user is added to UserManager.
                /// </summary>
                public virtual JUser NewUser(JNetData_UserBase netUser = null, JAppInstance appInstance = null)
                {
                        JUser newUser = null;
                        NewDefaultEntity(ref newUser, this);

                        newUser.NetData = netUser;
                        newUser.AppInstance = appInstance;

                        if (null == newUser.AppInstance)
                        {
                                newUser.InitializeGameInstance();
                        }

                        UserManager.Add(newUser);

                        return newUser;
                }

                public void SleepFixedFps()
                {
                        // The budget is 1000 / FixedFps in integer milliseconds; for example, 30
                        // fps gives 33 and 60 gives 16. The time is read again after the sleep, so
                        // the next frame is measured from this point.
                        JTimer.SleepIdleTime(_lastUpdateTime, 1000 / EngineBaseSetting.FixedFps);
                        _lastUpdateTime = JTimer.GetCurrentTime(true);
                }

                [Serializable]
                public class NEngineBaseSetting
                {
                        /// <summary>
                        /// -1 means no frame cap (see Update).
                        /// </summary>
                        public int FixedFps = -1;
                }

                [Serializable]
                public class NNetworkSetting
                {
                        public eNetworkArchitectureType NetworkArchitectureType;
                        public eNetSyncMode NetSyncMode;
                        public bool UsingVirtualFieldServer;

                        public float SimulationMinLag;
                        public float SimulationMaxLag;

                        /// <summary>
                        /// The login and field servers both default to the local machine on the
                        /// same port.
                        /// </summary>
                        public string LoginServerIP = "127.0.0.1";
                        public int LoginServerPort = 3682;

                        public string FieldServerIP = "127.0.0.1";
                        public int FieldServerPort = 3682;
                }

                [Serializable]
                public class NNetworkSnapshotModeSetting
                {
                        public bool UsingClientSidePrediction = true;
                        public bool UsingServerReconciliation = true;
                        public bool UsingEntityInterpolation = true;
                        public float SendInterval = 0.1f;
                }

                [Serializable]
                public class NContentServerSetting
                {
                        public bool UsingVirtualContentServer;
                        public bool UsingSignalR;
                        public bool UsingGameRoomList;
                        /// <summary>
                        /// Copied to JWebBase.BaseUrl in Awake.
                        /// </summary>
                        public string ContentServerUrl = "http://127.0.0.1:5000/api";
                        public string WebCookieName = "web_cookie";
                }

                [Serializable]
                public class NManagerReference
                {
                        public JSceneManager SceneManager;
                        public JRpcMediator RpcMediator;
                        public JUserManager UserManager;
                        public JSoundManager SoundManager;
                        public JGameRoomManager GameRoomManager;
                }

                /// <summary>
                /// Not marked Serializable, so these delegates are set from code. Each one is
                /// invoked only when it is non-null.
                /// </summary>
                public class NCustomEvents
                {
                        public Action OnStart;
                        public Action OnUpdate;
                }
        }
}
