/*
 * Runs the MetaCampus server root. Awake makes the object the static instance, sets the project
 * name and loads game data, and if a virtual content server is configured it routes web messages
 * to a local handler. Start launches StartServer without awaiting it. StartServer holds network
 * message dispatch while it registers handlers and creates a server-side user, then resumes
 * dispatch and flags the server ready. NewUser links each game user with its app instance and
 * LoadUserDataAsync fetches login data from the web service.
 */
using Zensator.Network;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.MetaCampus
{
    public class McfsServerRoot : JServerRoot
    {
        /// <summary>
        /// Hides the base class Instance; stays null until Awake runs.
        /// </summary>
        public new static McfsServerRoot Instance;

        /// <summary>
        /// Null whenever SceneManager is not a McfsFieldManager, because of the as cast.
        /// </summary>
        public McfsFieldManager FieldManager => SceneManager as McfsFieldManager;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
            JGameBase.ProjectName = eProjectName.MetaCampus;
            JGameDataInfoManager.LoadAll("","");

            if (ContentServerSetting.UsingVirtualContentServer)
            {
                JBestWebRequest.CustomWebMessageHandler = new McfsVirtualContentServer();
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
            NewDefaultEntity(ref user, UserManager);
            user.NetData = netUser as JNetData_User;

            if(null != appInstance)
            {
                user.AppInstance = appInstance;
            }

            // Creates a game instance only when none was passed in and the user has none, so the
            // back-link below has an instance to set.
            if (null == user.AppInstance)
            {
                user.InitializeGameInstance();
            }

            user.AppInstance.MyUser = user;

            if (null != netUser)
            {
                user.Name = netUser.Name;
            }
            return user;
        }

        public async Task StartServer()
        {
            // Paused so no incoming message is handled before the handlers are registered and the
            // server user exists.
            NetServer.PauseNetMessageDispatcher();

            McfsNetMessageDispatcher.RegisterAll(NetServer);
            _serverUser = NewUser(new JNetData_User()
            {
                UserID = JUniqueID.NewID(),
                Name = $"User-Server"
            });
            _serverUser.IsServerUser = true;
            // The server user's instance serves as the process-wide client instance; the
            // JGameInstance copy is null if it is not a JGameInstance.
            JAppInstance.ClientInstance = _serverUser.AppInstance;
            JGameInstance.ClientInstance = _serverUser.AppInstance as JGameInstance;

            NetServer.ResumeNetMessageDispatcher();

            // Set only after dispatch has resumed.
            McfsServerBase.ServerReady = true;
        }

        public override async Task<(string, JNetData_UserBase)> LoadUserDataAsync(string loginId, string password)
        {
            var resUser = await JBestWebRequest.PostWebMessage<JNetData_User>("Authentication/LoadUserData", new { LoginID = loginId, Password = password });
            return (resUser.Item1, resUser.Item2);
        }


        public NFieldServerSetting FieldServerSetting = new NFieldServerSetting();

        [Serializable]
        public class NFieldServerSetting
        {
        }
    }

}
