/*
 * Boots the server side. Awake registers the singleton, loads game data and can route web requests
 * to DffsVirtualContentServer. Start then launches StartServer, which registers message handlers
 * and creates the server's own user before marking the server ready. NewUser builds that server
 * user and any other user.
 */
using System;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;
using Net.Game.DreamFantasia;

namespace Zensator.Game.DreamFantasia
{
	public class DffsServerRoot : JServerRoot
	{
		[Serializable]
		public class NFieldServerSetting
		{
		}

		public static DffsServerRoot Instance = null;
		public NFieldServerSetting FieldServerSetting = new NFieldServerSetting();

		#region Properties

		public DffsFieldManager FieldManager => SceneManager as DffsFieldManager;

		#endregion

		#region Methods

		public override void Awake()
		{
			base.Awake();
			// This must be set before the virtual content server is created below, because that
			// constructor reads NetSetting through this Instance.
			Instance = this;

			JGameBase.ProjectName = eProjectName.DreamFantasia;
			JGameDataInfoManager.LoadAll("", "");

			if (ContentServerSetting.UsingVirtualContentServer)
			{
				JBestWebRequest.CustomWebMessageHandler = new DffsVirtualContentServer();
			}
		}

		public override void Start()
		{
			base.Start();
			// StartServer is started without being awaited, and its errors are passed to
			// WrapErrors.
			StartServer().WrapErrors();
		}

		public override JUser NewUser(JNetData_UserBase netUser = null, JAppInstance appInstance = null)
		{

			JGameUser user = null;
			JEntity.NewDefaultEntity<JGameUser>(ref user, UserManager);

			user.NetData = netUser as JNetData_User;
			if (appInstance != null) user.AppInstance = appInstance;
			// An explicit appInstance is reused; otherwise a new game instance is created, and in
			// both cases that instance gets a back-reference to the user.
			if (user.AppInstance == null)
			{
				user.InitializeGameInstance();
			}
			user.AppInstance.MyUser = user;

			if (netUser != null) user.Name = netUser.Name;
			return user;
		}

		public async Task StartServer()
		{

			// Dispatching stays paused until the handlers are registered and the server user and
			// client instances exist, so no message is handled against a half-built server.
			NetServer.PauseNetMessageDispatcher();

			DffsNetMessageDispatcher.RegisterAll(NetServer);
			_serverUser = NewUser(new JNetData_User { UserID = JUniqueID.NewID(), Name = "User-Server" });
			_serverUser.IsServerUser = true;
			JAppInstance.ClientInstance = _serverUser.AppInstance;
			JGameInstance.ClientInstance = _serverUser.AppInstance as JGameInstance;

			NetServer.ResumeNetMessageDispatcher();

			DffsServerBase.ServerReady = true;
		}

		public override async Task<(string, JNetData_UserBase)> LoadUserDataAsync(string loginId, string password)
		{
			var result = await JBestWebRequest.PostWebMessage<JNetData_User>("Authentication/LoadUserData", new { loginId, password });
			return (result.Item1, result.Item2);
		}
		#endregion Methods
	}

}
