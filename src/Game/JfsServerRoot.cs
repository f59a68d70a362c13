/*
 * Runs the field server that holds the game state. On start it pauses message dispatch and
 * registers the handlers. It then creates a server-side user whose app instance becomes the
 * process-wide client instance, sets up the default fields, resumes dispatch and marks the server
 * ready. Once ready, Update applies each player's validated pending inputs and then broadcasts a
 * snapshot of the active field at a fixed interval. FixedUpdate advances avatar animators and
 * steps physics by hand, between before and after hooks on each body. RPC handlers let a client
 * spawn its hero, get spawns of the other pawns in its field, and report that its field finished
 * loading.
 */
using System.Linq;
using System.Threading.Tasks;
using BestHTTP;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JfsServerRoot : JServerRoot
    {
        [System.Serializable]
        public class NFieldServerSetting
        {
            /// <summary>
            /// Minimum seconds between world-state broadcasts, compared against Time.time in
            /// sendWorldStatePeriodically; at 0.1, broadcasts go out at most about ten times per
            /// second, and fewer if frames are slower.
            /// </summary>
            public float NetSyncInterval = 0.1f;
            public string UnityFieldName = "Test_InstanceField";
            public bool AutoRemoveField = true;
        }
        /// <summary>
        /// Assigned in Awake; JfsVirtualContentServer reads NetSetting through it, so it must be
        /// set before that handler is constructed.
        /// </summary>
        public static JfsServerRoot Instance;
        public NFieldServerSetting FieldServerSetting = new NFieldServerSetting();

        /// <summary>
        /// Time.time of the last broadcast; it starts at 0, so the first broadcast waits until
        /// NetSyncInterval has passed since startup.
        /// </summary>
        float _netSyncTimer;
        /// <summary>
        /// Is null when SceneManager is not a JfsFieldManager.
        /// </summary>
        public JfsFieldManager FieldManager => SceneManager as JfsFieldManager;
        public JFieldScene DefaultOpenField => FieldManager.DefaultOpenField;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
            JGameDataInfoManager.LoadAll();
            // The virtual content server is installed only when configured and when no handler is
            // set yet, so an existing handler is kept; it is built after Instance is assigned
            // because its constructor reads Instance.
            if (ContentServerSetting.UsingVirtualContentServer && JBestWebRequest.CustomWebMessageHandler == null)
                JBestWebRequest.CustomWebMessageHandler = new JfsVirtualContentServer();
        }
        public override void Start()
        {
            base.Start();
            // StartServer is not awaited and its task goes to WrapErrors; Update does nothing
            // until ServerReady is set at the end of StartServer.
            StartServer().WrapErrors();
        }

        //============================================================
        public async Task StartServer()
        {
            // Dispatch stays paused until the server user and default fields exist, so handlers
            // never run against a half-built server.
            NetServer.PauseNetMessageDispatcher();

            JfsNetMessageDispatcher.RegisterAll(NetServer);

            // The server user gets a fresh ID, and its app instance is published as the client
            // instance for both JAppInstance and JGameInstance.
            _serverUser = NewUser(new JNetData_User() { UserID = JUniqueID.NewID(), Name = "User-Server" });
            _serverUser.IsServerUser = true;
            JAppInstance.ClientInstance = _serverUser.AppInstance;
            // The cast yields null if the app instance is not a JGameInstance.
            JGameInstance.ClientInstance = _serverUser.AppInstance as JGameInstance;

            await FieldManager.InitDefaultFields();

            NetServer.ResumeNetMessageDispatcher();
            JServerBase.ServerReady = true;
        }
        public override void Update()
        {
            base.Update();
            if (!JServerBase.ServerReady) return;

            sendWorldStatePeriodically();
        }
        public void FixedUpdate()
        {
            netSnapshot_FixedUpdate();
        }
        //============================================================
        #region Tool Methods
        //=========================================================     
        public override JUser NewUser(JNetData_UserBase netUser = null, JAppInstance appInstance = null)
        {
            // NewDefaultEntity fills rstUser through ref using UserManager; a game instance is
            // created only if none was passed or already set, and MyUser is linked back either
            // way.
            JGameUser rstUser = null;
            NewDefaultEntity(ref rstUser, UserManager);
            // The as cast gives null both for the default null argument and for a
            // non-JNetData_User.
            rstUser.NetData = netUser as JNetData_User;
            if (appInstance != null) rstUser.AppInstance = appInstance;
            if (rstUser.AppInstance == null) rstUser.InitializeGameInstance();
            rstUser.AppInstance.MyUser = rstUser;
            if (netUser != null) rstUser.Name = netUser.Name;
            return rstUser;
        }


        /// <summary>
        /// The sender and its field are captured before the asset load is awaited, and no response
        /// is sent if either null check returns early.
        /// </summary>
        public virtual async void RpcCS_SelectHero(JNetData_Avatar netHero)
        {
            var user = RpcHelper.SenderUser;
            JLogger.WriteFormat("[Rpc][C->S][SelectHero] ID={0}", user.Name);
            var field = RpcHelper.SenderUser.ActiveScene as JFieldScene;
            if (null == field)
            {
                JLogger.WriteFormat("[ERROR][Rpc][C->S][SelectHero] field null");
                return;
            }

            // The client's position is replaced with a fixed point and its Guid with a new ID
            // before the avatar is instantiated under the field's transform.
            netHero.Position = new Vector3(75.23376f, 31.15047f, 103.607f);
            netHero.Guid = JUniqueID.NewID();
            var result = "ok";
            // The asset name is fixed, so every selected hero loads the same binary from
            // TempDataPath.
            var assetName = "Samurai";
            var fullPath = $"{JEngineBase.TempDataPath}/2. Avatars/{assetName}.jbn";
            var go = await JAssetManager.InstantiateAsync(eAssetType.JBinary, fullPath, netHero.Position, netHero.Rotation, field.transform);

            JAvatar avatar = go.GetComponent<JAvatar>();
            if (null == avatar)
            {
                JLogger.WriteFormat("[ERROR][Rpc][C->S][SelectHero] avatar null");
                return;
            }

            avatar.NetData = netHero;
            avatar.OwnerUser = user;
            avatar.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
            // The avatar starts as Loading; RpcCS_LoadFieldCompleted moves it to Complete once the
            // client reports its field loaded.
            avatar.LoadingState = eLoadingState.Loading;
            avatar.AssetName = $"Assets/JOne/ClientOnly/Data/2. Avatars/5. Prefabs/{assetName}.prefab";

            user.ActivePawn = avatar;
            field.AddPawn(avatar);

            // The response carries the new avatar's Guid.
            RpcResponse(result, avatar.Guid);
        }
        public virtual void RpcCS_ReqAroundPawns()
        {
            var user = RpcHelper.SenderUser;
            JLogger.WriteFormat("[Rpc][C->S][ReqAroundPawns] ID={0}", user.Name);
            var field = RpcHelper.SenderUser.ActiveScene as JFieldScene;
            if (null == field)
            {
                JLogger.WriteFormat("[ERROR][Rpc][C->S][ReqAroundPawns] field null");
                return;
            }

            var result = "ok";
            // Each pawn other than the sender's own is spawned through the sender's active pawn,
            // so RpcCS_SelectHero must have set ActivePawn first.
            field.Pawns.Where(p => p != user.ActivePawn)
                .ForEach(p =>           
                    user.ActivePawn.RpcSpawn(p.gameObject)
            );

            RpcResponse(result);
        }
        public virtual void RpcCS_LoadFieldCompleted()
        {
            var user = RpcHelper.SenderUser;
            JLogger.WriteFormat("[Rpc][C->S][LoadFieldCompleted] ID={0}", user.Name);
            // Without an active pawn the request is ignored and no response is sent.
            if (null == user.ActivePawn) return;

            var result = "ok";
            user.ActivePawn.LoadingState = eLoadingState.Complete;
            // The new LoadingState is marked dirty for sync, then a client-side
            // RpcNoti_OnFieldLoadCompleted call is requested on the pawn.
            user.ActivePawn.RpcDirtyField(nameof(JPawn.LoadingState));
            user.ActivePawn.RpcRequest(eNetPeerType.Client, "RpcNoti_OnFieldLoadCompleted");

            RpcResponse(result);
        }
        public async override Task<(string, JNetData_UserBase)> LoadUserDataAsync(string loginId, string password)
        {
            var result = await JBestWebRequest.PostWebMessage<JNetData_User>(
                "Authentication/LoadUserData",
                new { LoginID = loginId, Password = password });
            return (result.Item1, result.Item2);
        }
        protected void sendWorldStatePeriodically()
        {
            if (false == JEngineBase.IsNetSyncSnapshot) return;
            if (null == JFieldScene.ClientInstance) return;
            // Example: with interval 0.1 and the last send at 5.00 s, frames at 5.04 and 5.09
            // return here and one at 5.11 sends and stores 5.11; the timer resets to the frame
            // time, so small overshoots are not made up.
            if (Time.time - _netSyncTimer < FieldServerSetting.NetSyncInterval) return;
            _netSyncTimer = Time.time;
            // Pending inputs are applied before the snapshot is built, so the broadcast reflects
            // them.
            updateWorldStates();

            var field = SceneManager.ActiveScene as JFieldScene;

            // The message body is an array of snapshot states, one per pawn in GamePawns, written
            // inside the writer callback.
            var msgWorldState = JNetMessage.Make(2006, (writer) =>
            {
                var pawnStates = field.GamePawns.Select(pawn => pawn.GetNetSnapshotState()).ToArray();
                JSerialization.Serialize(writer, pawnStates);
            });


            field.NetBroadcast(msgWorldState);
        }

        protected void netSnapshot_FixedUpdate()
        {
            if (false == JEngineBase.IsNetSyncSnapshot) return;

            if (null == JFieldScene.ClientInstance) return;
            // Animators advance by the fixed timestep only for avatars whose root object is
            // active; null animators are skipped.
            JFieldScene.ClientInstance.Avatars
                .Select(avatar => avatar.AvatarAnimator)
                .Where(avatar_animator => avatar_animator != null)
                .Where(avatar_animator => (avatar_animator.transform.root.transform).gameObject.activeSelf)
                .ForEach(avatarAnimator => avatarAnimator.UpdateAnimator(Time.fixedDeltaTime));

            // This is a deferred LINQ query, so each ForEach below re-evaluates Avatars; every
            // body gets BeforeFixedUpdate, then one Physics.Simulate step, then AfterFixedUpdate.
            var physicsBodys = JFieldScene.ClientInstance.Avatars
                .Select(avatar => avatar.PhysicsBody)
                .Where(pb => pb != null);
            physicsBodys.ForEach(pb => pb.BeforeFixedUpdate());
            Physics.Simulate(Time.fixedDeltaTime);
            physicsBodys.ForEach(pb => pb.AfterFixedUpdate());

        }
        protected void updateWorldStates()
        {
            var field = SceneManager.ActiveScene as JFieldScene;
            // ToList iterates a copy, so changes to PlayerAvatars while inputs are applied do not
            // disturb the loop.
            foreach (var gamePlayer in field.PlayerAvatars.ToList())
            {
                var playerMover = gamePlayer.PlayerInput_NetSnapshot;
                var userInputs = playerMover.NetPendingInputs;
                foreach (var input in userInputs)
                {
                    // Inputs that fail validation are dropped; a valid input goes to the avatar
                    // named by its GamePawnID and records its sequence number there.
                    if (playerMover.ValidateInput(input))
                    {
                        var gamePawn = field.FindAvatar(input.GamePawnID);
                        if (null == gamePawn) continue;
                        gamePawn.ApplyNetSnapshotInput(input);
                        gamePawn.LastInputSequenceNumber = input.InputSequenceNumber;
                    }
                }
                // The queue is cleared after each pass, so an input is handled at most once,
                // including one skipped for a missing pawn.
                userInputs.Clear();
            }
        }



        #endregion
        //============================================================ 
    }
}
