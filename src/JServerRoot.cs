/*
 * Server-side engine root. Awake flags the engine as a network server, Start creates and starts a
 * JNetTcpServer on the field port, and Update pumps it; RunLoop can instead drive updates itself
 * while IsServerRunning stays true. Outgoing messages are broadcast or sent to the sender's own
 * peer, and every handler registration forwards to the one NetServer. The login RPCs build user
 * data, create a user bound to the calling connection, and answer through RpcResponse.
 */
using Zensator.Network;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Zensator
{
    public class JServerRoot : JEngineRoot
	{
		public static JServerRoot	Instance		= null;
		protected JNetTcpServer		_netServer		= null;
		protected JUser				_serverUser		= null;

		public override bool IsClient { get => false;}

		public JNetTcpServer NetServer { get => _netServer; set => _netServer = value; }

		public JUser ServerUser { get => _serverUser; }
		public bool IsServerRunning { get; set; } = false;

		public override void Awake()
		{
			// Set before base.Awake so the base setup already sees server mode.
			JEngineBase.IsNetServer = true;

			//Scheduler
			var scheduler = JScheduler.Instance;

			base.Awake();

			Instance = this;
		}

		public override void Start()
        {
			base.Start();

			//Server 생성
			StartServer(NetSetting.FieldServerPort);
		}
        public override void OnDestroy()
        {
			StopServer();
            base.OnDestroy();
        }
        public override void Update()
        {
            base.Update();

			NetServer?.Update();
		}
        public override void UpdateInternal()
        {
			// In release builds an exception is only written to the console, so the caller's loop
			// keeps running; otherwise it propagates.
			if (JEngineBase.GameRelease)
			{
				try
				{
					base.UpdateInternal();
				}
				catch(Exception e)
				{
					Console.WriteLine("[ServerRoot]"+e.Message);
				}
			}
			else
			{
				base.UpdateInternal();
			}
        }
        public virtual void RunLoop(bool thread_run = false)
		{
			// With thread_run the loop runs on the thread pool and this returns at once; without
			// it the caller blocks until StopServer clears IsServerRunning.
			if(thread_run)
			{
				Task.Run(()=>
				{
					run_loop_impl();
				});
			}
			else
			{
				run_loop_impl();
			}
		}

		protected virtual void run_loop_impl()
		{
			while(IsServerRunning)
			{
				var current_time = JTimer.GetCurrentTime();

				this.UpdateInternal();
				JScheduler.Instance.Update();

				// Passes this iteration's start time and 10 to JTimer.SleepIdleTime to pace the
				// loop.
				JTimer.SleepIdleTime(current_time, 10);
			}
		}

		public virtual void StartServer(int server_port)
		{
            Debug.Log("StartServer:" + server_port);
            // An existing NetServer is reused rather than replaced.
            if (null == NetServer)
            {
                NetServer = new JNetTcpServer();
            }
            NetServer.StartServer(server_port);
            // Set only after the socket start, since run_loop_impl loops on this flag.
            IsServerRunning = true;

            registerDefaultServerMessageHandlers();
        }

        public virtual void StopServer()
        {
            // Cleared first so run_loop_impl exits at its next check.
            IsServerRunning = false;
            if (null != NetServer)
            {
                NetServer.StopServer();
            }
        }
        protected virtual void registerDefaultServerMessageHandlers()
		{
        }

		public override JNetSendResult NetSendMessage(JObject sender, eNetPeerType targetPeer, eNetMulticastType multicastType, JNetMessage message)
		{
			// Multicast goes to every peer, leaving out the sender's own peer unless the type is
			// AroundWithMe; the result is Sent without checking delivery.
			if(JNet.IsMulticast(multicastType))
			{
				JNetPeer excepter = null;
				if(multicastType != eNetMulticastType.AroundWithMe)
				{
					excepter = sender.NetPeer;
				}
				NetServer.Broadcast(message, excepter);

				return new JNetSendResult(sender, NetServer, eNetSendResult.Sent);
			}

			// Unicast always goes to the sender's own peer; targetPeer plays no part in routing
			// here.
			if(null == sender.NetPeer)
			{
				return new JNetSendResult(eNetSendResult.FailedNotConnected);
			}

			sender.NetPeer.SendMessage(message);
			return new JNetSendResult(sender, sender.NetPeer, eNetSendResult.Sent);
		}

        public override void RegisterMessageHandler(int id, Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
        {
            NetServer.RegisterMessageHandler(id, handler, overwrite);
        }

        /// <summary>
        /// peerType does not affect routing; the handler lands on the same NetServer as the
        /// overload without it.
        /// </summary>
        public override void RegisterMessageHandler(eNetPeerType peerType, int id, Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
        {
            NetServer.RegisterMessageHandler(id, handler, overwrite);
        }

        public override void RegisterSimpleMessageHandler(string id, Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
		{
            NetServer.RegisterSimpleMessageHandler(id, handler, overwrite);
        }

        public override void RegisterSimpleMessageHandler(eNetPeerType peerType, string id, Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
        {
            NetServer.RegisterSimpleMessageHandler(id, handler, overwrite);
        }

        public override void PauseNetMessageDispatcher()
        {
            if (null != NetServer)
            {
                NetServer.PauseNetMessageDispatcher();
            }
        }
        public override void ResumeNetMessageDispatcher()
        {
            if (null != NetServer)
            {
                NetServer.ResumeNetMessageDispatcher();
            }
        }

        /// <summary>
        /// Any ret other than "ok" is sent back as the response. On success the new user's Guid
        /// becomes the UserID, the user is bound to the calling connection, and the data goes back
        /// with "ok".
        /// </summary>
        public virtual async void RpcCS_Login(string loginId, string password)
        {
            JLogger.WriteFormat("[Login] ID={0}", loginId);
            var result = await LoadUserDataAsync(loginId, password);

            if ("ok" != result.ret)
            {
                RpcResponse(result.ret);
                return;
            }

            var userNetData = result.netData;
            var user = EngineRoot.NewUser();

			userNetData.UserID = user.Guid;
            user.SetNetClient((RpcHelper.NetSender as JNetTcpClient), userNetData.UserID, userNetData as JNetData_UserBase);

			RpcResponse("ok", userNetData);
        }

        public virtual void RpcCS_ReqUserData()
        {
            JLogger.WriteFormat("[ReqUserData]");
            var user = RpcHelper.SenderUser;
			JDebug.IsNotNull(user);
            RpcResponse(user.NetData);
        }

        /// <summary>
        /// A user is created only when the caller has none yet, taking its UserID from userGuid
        /// rather than a new Guid; either way the caller is moved to StartScene and receives that
        /// scene's data.
        /// </summary>
        public virtual async void RpcCS_LoginField(string loginId, string password, long userGuid)
        {
            JLogger.WriteFormat("[LoginField] ID={0}", loginId);
            var startScene = StartScene;

            if (null == RpcHelper.SenderUser)
            {
                var result = await LoadUserDataAsync(loginId, password);

                if ("ok" != result.ret)
                {
                    RpcResponse(result.ret);
                    return;
                }

                var userNetData = result.netData;
                var user = EngineRoot.NewUser();

                userNetData.UserID = userGuid;
                user.SetNetClient((RpcHelper.NetSender as JNetTcpClient), userNetData.UserID, userNetData);
            }

            RpcHelper.SenderUser.ActiveScene = StartScene;
            RpcResponse("ok", startScene.NetData);
        }

        /// <summary>
        /// Returns "ok" for every input: the password is only stored, and Name and Nickname both
        /// copy loginId. The result is returned after the WaitForMainThread await completes.
        /// </summary>
        public virtual async Task<(string ret, JNetData_UserBase netData)> LoadUserDataAsync(string loginId, string password)
        {
            var netData = new JNetData_UserBase();

            netData.LoginID     = loginId;
            netData.Password    = password;
            netData.Name        = loginId;
            netData.Nickname    = loginId;

            await new WaitForMainThread();

            return ("ok", netData);
        }
    }
}
