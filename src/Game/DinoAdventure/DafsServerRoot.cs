/*
 * Sets up the DinoAdventure server side. Awake registers the static instance, fixes the project
 * name, loads game data and can route web requests to an in-process virtual content server. Start
 * fires StartServer without awaiting it. StartServer registers message handlers and creates the
 * server's own user while dispatch is paused, then resumes dispatch and raises the ready flag.
 * NewUser builds users with an attached app instance, and LoadUserDataAsync posts login
 * credentials to the content server's user-data endpoint.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using Zensator.Network;

namespace Zensator.Game.DinoAdventure
{
    public class DafsServerRoot : JServerRoot
    {
        public static DafsServerRoot Instance;
        public DafsFieldManager FieldManager => SceneManager as DafsFieldManager;

        // ------------------------
        // Server Setting
        // ------------------------
        [Serializable]
        public class NFieldServerSetting
        {
        }

        public NFieldServerSetting FieldServerSetting = new NFieldServerSetting();

        public override void Awake()
        {
            base.Awake();
            // Set before the virtual content server is built, because that constructor reads the
            // field server port through this instance.
            Instance = this;

            JGameBase.ProjectName = eProjectName.DinoAdventure;
            JGameDataInfoManager.LoadAll();

            if( ContentServerSetting.UsingVirtualContentServer == true)
            {
                JBestWebRequest.CustomWebMessageHandler = new DafsVirtualContentServer();
            }
        }

        public override void Start()
        {
            base.Start();
            StartServer().WrapErrors();
        }

        public override JUser NewUser(JNetData_UserBase netUser = null, JAppInstance appInstance = null)
        {
            JGameUser user = null;
            JEntity.NewDefaultEntity(ref user, UserManager);
            user.NetData = netUser as JNetData_User;
            if (appInstance != null)
            {
                user.AppInstance = appInstance;
            }

            // A user with no supplied or existing app instance gets a fresh one, which the next
            // step links back to the user.
            if (user.AppInstance == null)
            {
                user.InitializeGameInstance();
            }
            user.AppInstance.MyUser = user;
            if (netUser != null)
            {
                user.Name = netUser.Name;
            }

            return user;
        }

        public async Task StartServer()
        {
            // Dispatch stays paused until the handlers are registered and the server user exists,
            // so no message is dispatched before both are ready.
            NetServer.PauseNetMessageDispatcher();
            DafsNetMessageDispatcher.RegisterAll(NetServer);

            _serverUser = NewUser(new JNetData_User()
            {
                UserID = JUniqueID.NewID(),
                Name = "User-Server"
            });
            _serverUser.IsServerUser = true;
            JAppInstance.ClientInstance = _serverUser.AppInstance;
            JGameInstance.ClientInstance = _serverUser.AppInstance as JGameInstance;

            NetServer.ResumeNetMessageDispatcher();
            DafsServerBase.ServerReady = true;
        }

        public override async Task<(string, JNetData_UserBase)> LoadUserDataAsync(string loginId, string password)
        {
            var authResult = await JBestWebRequest.PostWebMessage<JNetData_User>("Authentication/LoadUserData", new {loginId = loginId, password = password});
            return (authResult.Item1, authResult.Item2);
        }
    }
}
