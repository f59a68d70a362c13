/*
 * Represents one connected user and ties together a TCP client, a per-user JAppInstance and the
 * user's network data. It reaches the pawn, scene and controllers through them. SetNetClient binds
 * a client, adopts the given Guid and data, and subscribes to the client's disconnect event so the
 * reference is dropped when the connection ends. Pawn access depends on the role: a server keeps
 * its own pawn reference, while a client goes through AppMode. Creation and destruction raise user
 * events through JEventHandler.
 */
using Zensator.Network;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Zensator
{
    public class JUser : JEntity
    {
        public JNetTcpClient _tcp_client;

        protected JPawn _serverPawn;

        [JSerializeField]
        public JAppInstance _appInstance;

        [JSerializeField]
        protected JNetData_GameRoomUser _netRoomUser;

        /// <summary>
        /// The setter stores the data, then re-keys Guid to the UserID; null data or a default
        /// UserID leaves Guid unchanged.
        /// </summary>
        public JNetData_UserBase NetData { get => _netdata_value as JNetData_UserBase; set        {
                SetNetData(value);
                if (value != null && value.UserID != default) ResetGuid(value.UserID, true);
            } }
        /// <summary>
        /// These read through NetData and throw when the stored data is null or not a
        /// JNetData_UserBase.
        /// </summary>
        public virtual long UserID { get => NetData.UserID; }
        public virtual string LoginID { get => NetData.LoginID; }
        public virtual string Nickname { get => NetData.Nickname; }
        public virtual bool IsServerUser { get; set; } = false;

        public JNetData_UserSlot Slot { get => NetData.Slot; }
        public List<JNetData_CharacterSlotData> SlotDatas { get => NetData.SlotDatas; }
        /// <summary>
        /// Created on first access, so callers always get an object.
        /// </summary>
        public JNetData_GameRoomUser NetRoomUser { get {
                if(_netRoomUser==null) _netRoomUser=new JNetData_GameRoomUser();
                return _netRoomUser;
                } }

        //? 서버일때는 서버가 파악하는 플레이어 Pawn ( hierarchy 탐색에서 빼기 위해 별도로 관리 )
        public JPawn ActivePawn
        {
            get
            {
                if (JEngineBase.IsNetServer) return _serverPawn;

                return AppMode?.MyPawn;
            }
            // In both roles the assigned pawn gets this user as owner; on a client with no AppMode
            // the pawn is not stored anywhere, though its owner is still set.
            set
            {
                if (JEngineBase.IsNetServer)
                {
                    _serverPawn = value;
                    if (_serverPawn != null) _serverPawn.OwnerUser = this;
                }
                else
                {
                    if (AppMode != null) AppMode.MyPawn = value;
                    if (value != null) value.OwnerUser = this;
                }
            }
        }
        /// <summary>
        /// The setter links the new instance back to this user; a previously assigned instance
        /// keeps its old link.
        /// </summary>
        public override JAppInstance AppInstance { get => _appInstance; set
            {
                _appInstance = value;
                if (_appInstance != null) _appInstance.MyUser = this;
            } }
        public override JUser OwnerUser
        {
            // A user always owns itself, and assignments are ignored.
            get => this; set { }
        }
        public override JScene ActiveScene
        {
            // ActiveScene and GameScene go through _appInstance and throw when none is set.
            get => _appInstance.ActiveScene;
            set => _appInstance.ActiveScene = value;
        }
        public JGameScene GameScene
        {
            get => _appInstance.GameScene;
            set => _appInstance.GameScene = value;
        }
        public JPawnController MainPawnController => AppMode.MyPawnController;
        public JCameraController CameraController => AppMode.CameraController;

        public override JNetPeer NetPeer { get => _tcp_client; set => _tcp_client = value as JNetTcpClient; }

        public override void Awake()
        {
            base.Awake();
            // Any serialized net data is replaced with an empty record before OnNewUser fires, so
            // handlers see blank data.
            _netdata_value = new JNetData_UserBase();
            JEventHandler.ExecuteEvent(JEvents.OnNewUser, this);
            if (_appInstance != null) _appInstance.MyUser = this;
        }
        public virtual void InitializeGameInstance()
        {
            // On a client the new instance also becomes the static ClientInstance.
            NewDefaultEntity(ref _appInstance, this);
            _appInstance.MyUser = this;
            if (JEngineBase.IsNetClient) JAppInstance.ClientInstance = _appInstance;
        }
        public void NetSync()
        {
            // Needs _appInstance, from InitializeGameInstance or the inspector, before it is
            // called.
            RpcSpawn(_appInstance.gameObject);
        }
        public override void OnDestroy()
        {
            // OnRemoveUser fires before the disconnect, so handlers can still reach the client.
            JEventHandler.ExecuteEvent(JEvents.OnRemoveUser, this);
            Disconnect();

            base.OnDestroy();
        }

        public void SetNetClient(JNetTcpClient tcp_client, long guid, JNetData_UserBase netdata)
        {
            // Unsubscribes from the previous client first, so its later disconnect no longer
            // reaches this user.
            if (_tcp_client != null)
                JEventHandler.UnregisterEvent(_tcp_client, JEvents.OnClientDisconnected, OnClientDisconnected);

            _tcp_client = tcp_client;
            // The client's Tag points back to this user, so code holding only the client can find
            // its user.
            ResetGuid(guid, false); _netdata_value = netdata; if (tcp_client != null) tcp_client.Tag = this;
            if (_tcp_client != null)
                JEventHandler.RegisterEvent(_tcp_client, JEvents.OnClientDisconnected, OnClientDisconnected);
            
            // Runs last, after the subscription, and may receive a null client.
            OnInitialize(tcp_client);
        }
        protected virtual void OnInitialize(JNetTcpClient tcp_client)
        {

        }
        public virtual void Disconnect()
        {
            if (_tcp_client == null) return;
            _tcp_client.Disconnect();
            _tcp_client = null;
        }

        public virtual void OnClientDisconnected()
        {
            // Unsubscribes while _tcp_client still refers to the disconnected client, then drops
            // the reference.
            JEventHandler.UnregisterEvent(_tcp_client, JEvents.OnClientDisconnected, OnClientDisconnected);
            _tcp_client = null;
        }
        /// <summary>
        /// Both registration methods forward to the TCP client and throw when none is bound.
        /// </summary>
        public override void RegisterMessageHandler(int id, System.Action<JNetPeer, BinaryReader> handler, bool overwrite = false)
        {
            _tcp_client.RegisterMessageHandler(id, handler, overwrite);
        }
        public override void RegisterSimpleMessageHandler(string id, System.Action<JNetPeer, BinaryReader> handler, bool overwrite = false)
        {
            _tcp_client.RegisterSimpleMessageHandler(id, handler, overwrite);
        }
    }
}
