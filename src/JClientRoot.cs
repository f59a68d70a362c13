using System;
using System.Threading.Tasks;
using UnityEngine;
using Zensator.Network;

namespace Zensator
{
    /// <summary>
    /// Root of a client program. It owns the connection to the server (one TCP connector, used
    /// for the login server and then the field server) and the local user: on a client every
    /// entity's OwnerUser is this root's MyUser.
    /// </summary>
    public class JClientRoot : JEngineRoot
    {
        public static JClientRoot Instance = null;

        [Serializable]
        public class NClientSetting
        {
            /// <summary>
            /// Canvas under which the client's UI roots (such as the HUD root) are made.
            /// </summary>
            public Canvas CanvasRoot;
        }
        public NClientSetting ClientSetting = new NClientSetting();

        protected JUser _myUser;
        protected JNetTcpClientConnector _defaultTcpConnector;

        /// <summary>
        /// The local player's user; set by login.
        /// </summary>
        public JUser MyUser { get => _myUser; set => _myUser = value; }

        /// <summary>
        /// JEntity.OwnerUser on a client asks the root, and the root answers with MyUser, so
        /// assigning an owner to any entity on a client assigns MyUser.
        /// </summary>
        public override JUser OwnerUser { get => MyUser; set => MyUser = value; }

        /// <summary>
        /// Null until the first ConnectAsync.
        /// </summary>
        public JNetTcpClientConnector DefaultTcpConnector => _defaultTcpConnector;
        public override JNetPeer DefaultNetPeer => _defaultTcpConnector;
        public bool IsConnectedServer => null != _defaultTcpConnector && _defaultTcpConnector.IsConnected();

        public override void Awake()
        {
            // Created here, on the main thread, because network threads queue their work on it.
            var scheduler = JScheduler.Instance;

            base.Awake();

            Instance = this;
        }

        public override void Update()
        {
            base.Update();

            // Dispatches received messages and retries a dropped connection.
            _defaultTcpConnector?.Update();
        }

        public override void OnDestroy()
        {
            DisconnectServer(eNetPeerType.Server);
            base.OnDestroy();
        }

        #region Connection
        /// <summary>
        /// Connects the default connector to a server (only eNetPeerType.Server is served). The
        /// connect runs on the calling thread, so the connected event fires on the main thread.
        /// A connector that loses its connection keeps retrying the same address.
        /// </summary>
        public virtual Task<bool> ConnectAsync(eNetPeerType peerType, string ip, int port)
        {
            if (peerType != eNetPeerType.Server)
            {
                JLogger.WriteError("[Client] Unsupported peer type: " + peerType);
                return Task.FromResult(false);
            }
            if (null == _defaultTcpConnector)
            {
                _defaultTcpConnector = new JNetTcpClientConnector();
            }
            return Task.FromResult(_defaultTcpConnector.Connect(ip, port));
        }

        /// <summary>
        /// Closes the connection and drops the connector, so it does not reconnect.
        /// </summary>
        public virtual void DisconnectServer(eNetPeerType peerType)
        {
            if (peerType != eNetPeerType.Server || null == _defaultTcpConnector)
            {
                return;
            }
            var connector = _defaultTcpConnector;
            _defaultTcpConnector = null;
            connector.Reconnection = false;
            connector.Disconnect();
        }

        /// <summary>
        /// A client has one peer, the server; the server relays to the targets it is asked for.
        /// </summary>
        public override JNetSendResult NetSendMessage(JObject sender, eNetPeerType targetPeer, eNetMulticastType multicastType, JNetMessage message)
        {
            if (!IsConnectedServer)
            {
                return new JNetSendResult(eNetSendResult.FailedNotConnected);
            }
            _defaultTcpConnector.SendMessage(message);
            return new JNetSendResult(sender, _defaultTcpConnector, eNetSendResult.Sent);
        }

        public override void PauseNetMessageDispatcher()
        {
            _defaultTcpConnector?.PauseNetMessageDispatcher();
        }

        public override void ResumeNetMessageDispatcher()
        {
            _defaultTcpConnector?.ResumeNetMessageDispatcher();
        }
        #endregion

        #region User
        /// <summary>
        /// The engine's own servers accept any login without registration, so there is nothing to
        /// sign up for; games with a content server override this. Returns "" for success.
        /// </summary>
        public virtual Task<string> SignUpAsync(JNetData_UserBase netUser)
        {
            return Task.FromResult("");
        }

        /// <summary>
        /// Logs in and sets MyUser. Returns "" for success, otherwise the reason.
        /// In single mode the user is made locally. Otherwise the login server (NetSetting) is
        /// connected and asked through JServerRoot.RpcCS_Login, which answers "ok" and the user's
        /// net data.
        /// </summary>
        public virtual async Task<string> LoginAsync(string loginId, string password)
        {
            JNetData_UserBase netUser;
            if (JEngineBase.IsSingleMode)
            {
                netUser = new JNetData_UserBase
                {
                    UserID = JUtil.CreateUniqueId(),
                    LoginID = loginId,
                    Password = password,
                    Name = loginId,
                    Nickname = loginId,
                };
                MyUser = NewUser(netUser, JAppInstance.ClientInstance);
                return "";
            }

            if (!IsConnectedServer && !await ConnectAsync(eNetPeerType.Server, NetSetting.LoginServerIP, NetSetting.LoginServerPort))
            {
                return "ConnectionFailed";
            }

            var reader = await RpcRequest(eNetPeerType.Server, "RpcCS_Login", loginId, password).WaitReturn();
            var result = JFastSerialization.Deserialize<string>(reader);
            if ("ok" != result)
            {
                return result;
            }
            netUser = JFastSerialization.Deserialize<JNetData_UserBase>(reader);

            MyUser = NewUser(netUser, JAppInstance.ClientInstance);
            MyUser.SetNetClient(_defaultTcpConnector, netUser.UserID, netUser);
            return "";
        }
        #endregion
    }
}
