/*
 * Server entry point for DreamCity. Awake publishes the singleton, optionally installs the virtual
 * content server for web requests, and then loads all assets. StartServer installs the message
 * handlers and creates a server-side user. Instance has to be set before DcfsServerRoot.Instance
 * is read; the dispatcher and the virtual content server read it on every access.
 */
using Zensator.Network;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcfsServerRoot : JServerRoot
    {
        public static DcfsServerRoot Instance;

        /// <summary>
        /// Holds the references filled in on the component; the properties below forward to it.
        /// </summary>
        [Serializable]
        public class NManager
        {
            public DcAssetManager AssetManager;
            public DcfsGameRoomManager GameRoomManager;
            public Transform UserRoot;

            public GameObject DreamCityPrefab;
        }

        public NManager Manager = new NManager();

        public DcAssetManager AssetManager { get { return Manager.AssetManager; } }
        public DcfsGameRoomManager GameRoomManager { get { return Manager.GameRoomManager; } }
        public Transform UserRoot { get { return Manager.UserRoot; } }

        /// <summary>
        /// As async void, Awake returns to Unity at the first await, so asset loading continues
        /// after the Awake call has finished.
        /// </summary>
        public override async void Awake()
        {
            JLogger.Write($"[DcRoot] Awake");
            Instance = this;
            JGameBase.ProjectName = eProjectName.DreamCity;

            if (ContentServerSetting.UsingVirtualContentServer)
            {
                JBestWebRequest.CustomWebMessageHandler = new DcfsVirtualContentServer();
            }

            base.Awake();

            await AssetManager.LoadAllAssets();
        }

        public override void StartServer(int server_port)
        {
            base.StartServer(server_port);

            // Handler registration and server-user setup sit between pause and resume of the
            // dispatcher. ServerReady is raised only after resume.
            NetServer.PauseNetMessageDispatcher();
            DafsNetMessageDispatcher.RegisterAll(NetServer);
            _serverUser = NewUser(new JNetData_User { UserID = JUniqueID.NewID(), Name = "User-Server" });
            _serverUser.IsServerUser = true;
            JAppInstance.ClientInstance = _serverUser.AppInstance;
            // The `as` cast leaves this null when the server user's app instance is not a
            // JGameInstance.
            JGameInstance.ClientInstance = _serverUser.AppInstance as JGameInstance;
            NetServer.ResumeNetMessageDispatcher();

            DcfsNetDataCenter.ServerReady = true;
        }

        public override async Task<(string, JNetData_UserBase)> LoadUserDataAsync(string loginId, string password)
        {
            // Returns the error string and the loaded user from the web post as a tuple.
            var ret = await JBestWebRequest.PostWebMessage<JNetData_User>("Authentication/LoadUserData", new { LoginId = loginId, Password = password });
            return (ret.Item1, ret.Item2);
        }
    }
}
