/*
 * Manages a single SignalR hub connection to the content server's client hub, built with a JSON
 * protocol and a LitJson encoder. ConnectSignalRHub creates the connection, hooks logging handlers
 * and the two incoming-message handlers, and starts connecting; on connect the user id is sent to
 * the hub. The RPC and group helpers all go through _hub: while it is null they return a fresh
 * future or do nothing. _prevRoomId records the last group joined so that joining another can
 * leave it first, and OnDestroy closes the hub.
 */
using System;
using BestHTTP.Futures;
using BestHTTP.SignalRCore;
using BestHTTP.SignalRCore.Encoders;

namespace Zensator.Game
{
    public class JSignalRHubCenter : JEntity
    {
        /// <summary>
        /// Appended directly to ContentServerUrl, so a base URL ending in a slash yields a double
        /// slash before "clienthub".
        /// </summary>
        private string _path = "/clienthub";
        private HubConnection _hub;
        /// <summary>
        /// Set by AddToGroup and cleared by RemoveFromGroup; it holds at most one room id.
        /// </summary>
        private string _prevRoomId;
        
        public override void OnDestroy()
        {
            CloseSignalRHub();
            base.OnDestroy();
        }
        /// <summary>
        /// HubConnection 생성 및 연결
        /// </summary>
        public void ConnectSignalRHub()
        {
            IProtocol protocol = null;

            protocol = new JsonProtocol(new LitJsonEncoder());
            
            // A new connection replaces _hub without closing any previous one.
            _hub = new HubConnection(new Uri(JEngineBase.ContentServerUrl + _path), protocol);
            
            _hub.OnConnected += OnConnected;
            _hub.OnError += OnError;
            _hub.OnClosed += OnClosed;

            _hub.OnTransportEvent += (hub, transport, ev) =>
            {
                UnityEngine.Debug.Log($"Transport(<color=green>{transport.TransportType}</color>) event: <color=green>{ev}</color>");
            };
            // Both handlers are registered before StartConnect so they are in place when messages
            // start arriving; RegisterMessageDispatcher calls _hub.On and needs _hub to be set.
            RegisterMessageDispatcher<string, string, string>("OnRecvMessage", OnRecvMessage);
            RegisterMessageDispatcher<string, string, string>("OnGroupMessage", OnGroupMessage);
            _hub.StartConnect();
        }

        /// <summary>
        /// HubConnection 닫기
        /// </summary>
        public void CloseSignalRHub()
        {
            if (null != _hub)
            {
                _hub.StartClose();
                // Clearing _hub right after StartClose makes later RPC and group calls no-ops even
                // while closing is still in progress, and a second CloseSignalRHub call does
                // nothing.
                _hub = null;
                UnityEngine.Debug.Log("StartClose called");
            }
        }

        private void OnConnected(HubConnection hub)
        {
            UnityEngine.Debug.Log(string.Format("Hub Connected with <color=green>{0}</color> transport using the <color=green>{1}</color> encoder.",
                hub.Transport.TransportType.ToString(),
                hub.Protocol.Name));
            
            // Runs on every successful connect and sends the local user id under CSSyncUser.
            hub.Send("CSSyncUser", JAppInstance.ClientInstance.NetUser.UserID);
        }
        
        private void OnClosed(HubConnection hub)
        {
            UnityEngine.Debug.Log("Hub Closed");
        }

        private void OnError(HubConnection hub, string error)
        {
            UnityEngine.Debug.Log(string.Format("Hub Error: <color=red>{0}</color>", error));
        }

        public IFuture<TResult> RpcInvoke<TResult>(string target, params object[] args)
        {
            if (null == _hub)
            {
                // Without a hub, a new Future is returned and nothing is sent, so callers can
                // still chain handlers on it.
                return new Future<TResult>();
            }
            
            return _hub.Invoke<TResult>(target, args);
        }

        public IFuture<object> RpcSend(string target, params object[] args)
        {
            if (null == _hub)
            {
                return new Future<object>();
            }
            
            return _hub.Send(target, args);
        }

        public void AddToGroup(string roomId)
        {
            if (null == _hub)
            {
                return;
            }

            // Joining a non-empty room first leaves the previous one. For example, when in "A",
            // AddToGroup("B") calls RemoveFromGroup("A"), which clears _prevRoomId, then invokes
            // AddToGroup and records "B".
            if (!string.IsNullOrEmpty(roomId))
            {
                RemoveFromGroup(_prevRoomId);
            }

            RpcInvoke<string>("AddToGroup", roomId)
                .OnSuccess(ret =>
                {
                    UnityEngine.Debug.Log($"'<color=green>[AddToGroup]</color>' returned: '<color=yellow>{ret}</color>'");
                })
                .OnError(error => { UnityEngine.Debug.Log($"'<color=green>[AddToGroup]</color>' error: '<color=red>{error}</color>'"); });
            
            // Recorded immediately, before the server's reply, and kept even if the invoke fails.
            _prevRoomId = roomId;
        }

        public void RemoveFromGroup(string roomId)
        {
            if (null == _hub)
            {
                return;
            }
            
            RpcInvoke<string>("RemoveFromGroup", roomId)
                .OnSuccess(ret =>
                {
                    UnityEngine.Debug.Log($"'<color=green>[RemoveFromGroup]</color>' returned: '<color=yellow>{ret}</color>'");
                })
                .OnError(error => { UnityEngine.Debug.Log($"'<color=green>[RemoveFromGroup]</color>' error: '<color=red>{error}</color>'"); });
            
            // Cleared whatever roomId was passed and whatever the server's result.
            _prevRoomId = null;
        }
        
        public void OnRecvMessage(string sender, string msgType, string message)
        {
            UnityEngine.Debug.Log($"On '<color=green>Send</color>': '<color=yellow>{message}</color>'");
            // The three strings are packed into one object array as the event arguments.
            JEventHandler.ExecuteEvent("OnSignalR_RecvMessage", new object[] { sender, msgType, message });
        }

        public void OnGroupMessage(string sender, string msgType, string message)
        {
            UnityEngine.Debug.Log($"On '<color=green>Send</color>': '<color=yellow>{message}</color>'");
            JEventHandler.ExecuteEvent("OnSignalR_GroupMessage", new object[] { sender, msgType, message });
        }
        
        /// <summary>
        /// These overloads forward straight to _hub.On, differing only in the callback's argument
        /// count.
        /// </summary>
        public void RegisterMessageDispatcher(string methodName, Action callback)
        {
            _hub.On(methodName, callback);
        }

        public void RegisterMessageDispatcher<T1>(string methodName, Action<T1> callback)
        {
            _hub.On(methodName, callback);
        }
        public void RegisterMessageDispatcher<T1, T2>(string methodName, Action<T1, T2> callback)
        {
            _hub.On(methodName, callback);
        }
        public void RegisterMessageDispatcher<T1, T2, T3>(string methodName, Action<T1, T2, T3> callback)
        {
            _hub.On(methodName, callback);
        }
        public void RegisterMessageDispatcher<T1, T2, T3, T4>(string methodName, Action<T1, T2, T3, T4> callback)
        {
            _hub.On(methodName, callback);
        }
    }
}
