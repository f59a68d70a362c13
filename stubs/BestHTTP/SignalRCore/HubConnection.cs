// Stand-in for BestHTTP SignalRCore's HubConnection (the BestHTTP package is not available here): a
// client of an ASP.NET Core SignalR hub over a WebSocket, speaking the hub protocol it is given.
// StartConnect opens the socket and sends the handshake; OnConnected follows the server's answer.
// Handlers registered with On run for the server's invocations of that method name (ignoring case);
// Invoke and Send call a hub method and complete their future with its completion message. Calls
// made while not connected fail at once. The server's pings are answered, so it keeps the
// connection. All events and callbacks run on the main thread (the WebSocket stand-in posts them
// there).
using System;
using System.Collections.Generic;
using BestHTTP.Futures;

namespace BestHTTP.SignalRCore
{
    public class HubConnection
    {
        enum State
        {
            Initial,
            Connecting,
            Connected,
            Closing,
            Closed,
        }

        readonly Dictionary<string, Action<Message>> _handlers = new Dictionary<string, Action<Message>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Action<Message>> _pending = new Dictionary<string, Action<Message>>();
        WebSocketTransport _transport;
        State _state = State.Initial;
        long _lastInvocationId;

        public event Action<HubConnection> OnConnected;
        public event Action<HubConnection, string> OnError;
        public event Action<HubConnection> OnClosed;
        public event Action<HubConnection, ITransport, TransportEvents> OnTransportEvent;

        public HubConnection(Uri hubUri, IProtocol protocol)
        {
            Uri = hubUri;
            Protocol = protocol;
        }

        public Uri Uri { get; }

        public IProtocol Protocol { get; }

        public ITransport Transport => _transport;

        public void StartConnect()
        {
            if (_state != State.Initial)
                return;
            _state = State.Connecting;

            _transport = new WebSocketTransport(Uri);
            var socket = _transport.Socket;
            socket.OnOpen = ws =>
            {
                OnTransportEvent?.Invoke(this, _transport, TransportEvents.Connected);
                ws.Send("{\"protocol\":\"" + Protocol.Name + "\",\"version\":1}" + JsonProtocol.Separator);
            };
            socket.OnMessage = (ws, text) => Receive(text);
            socket.OnError = (ws, reason) =>
            {
                OnTransportEvent?.Invoke(this, _transport, _state == State.Connecting ? TransportEvents.FailedToConnect : TransportEvents.ClosedWithError);
                Close(reason);
            };
            socket.OnClosed = (ws, code, message) =>
            {
                OnTransportEvent?.Invoke(this, _transport, TransportEvents.Closed);
                Close(null);
            };

            OnTransportEvent?.Invoke(this, _transport, TransportEvents.SelectedToConnect);
            socket.Open();
        }

        public void StartClose()
        {
            if (_state == State.Initial)
            {
                Close(null);
                return;
            }
            if (_state != State.Connecting && _state != State.Connected)
                return;
            _state = State.Closing;
            _transport.Socket.Close();
        }

        public IFuture<TResult> Invoke<TResult>(string target, params object[] args)
        {
            var future = new Future<TResult>();
            SendInvocation(target, args, future.Fail, message =>
            {
                if (message.error != null)
                {
                    future.Fail(new Exception(message.error));
                    return;
                }
                TResult result;
                try
                {
                    result = (TResult)Protocol.ConvertTo(typeof(TResult), message.resultJson);
                }
                catch (Exception e)
                {
                    future.Fail(e);
                    return;
                }
                future.Assign(result);
            });
            return future;
        }

        /// <summary>Calls a hub method whose return value is not wanted; the future completes with null.</summary>
        public IFuture<object> Send(string target, params object[] args)
        {
            var future = new Future<object>();
            SendInvocation(target, args, future.Fail, message =>
            {
                if (message.error != null)
                    future.Fail(new Exception(message.error));
                else
                    future.Assign(null);
            });
            return future;
        }

        public void On(string methodName, Action callback)
        {
            Subscribe(methodName, new Type[0], args => callback());
        }

        public void On<T1>(string methodName, Action<T1> callback)
        {
            Subscribe(methodName, new[] { typeof(T1) }, args => callback((T1)args[0]));
        }

        public void On<T1, T2>(string methodName, Action<T1, T2> callback)
        {
            Subscribe(methodName, new[] { typeof(T1), typeof(T2) }, args => callback((T1)args[0], (T2)args[1]));
        }

        public void On<T1, T2, T3>(string methodName, Action<T1, T2, T3> callback)
        {
            Subscribe(methodName, new[] { typeof(T1), typeof(T2), typeof(T3) },
                args => callback((T1)args[0], (T2)args[1], (T3)args[2]));
        }

        public void On<T1, T2, T3, T4>(string methodName, Action<T1, T2, T3, T4> callback)
        {
            Subscribe(methodName, new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) },
                args => callback((T1)args[0], (T2)args[1], (T3)args[2], (T4)args[3]));
        }

        /// <summary>A later On for the same name replaces the earlier handler.</summary>
        void Subscribe(string methodName, Type[] types, Action<object[]> callback)
        {
            // BestHTTP's HubConnection keeps every callback given to On for a method name. This
            // stub keeps one handler per name, so a second On silently drops the first.
            _handlers[methodName] = message =>
            {
                string[] texts = message.argumentsJson ?? new string[0];
                if (texts.Length < types.Length)
                    throw new ArgumentException($"'{methodName}' received {texts.Length} arguments, its handler takes {types.Length}");
                var args = new object[types.Length];
                for (int i = 0; i < types.Length; ++i)
                    args[i] = Protocol.ConvertTo(types[i], texts[i]);
                callback(args);
            };
        }

        void SendInvocation(string target, object[] args, Action<Exception> fail, Action<Message> completed)
        {
            if (_state != State.Connected)
            {
                fail(new Exception("Not in Connected state! Current state: " + _state));
                return;
            }

            string id = (++_lastInvocationId).ToString();
            _pending[id] = completed;
            _transport.Socket.Send(Protocol.EncodeMessage(new Message
            {
                type = MessageTypes.Invocation,
                invocationId = id,
                target = target,
                arguments = args ?? new object[0],
            }));
        }

        void Receive(string text)
        {
            foreach (Message message in Protocol.ParseMessages(text))
            {
                switch (message.type)
                {
                    case MessageTypes.Handshake:
                        if (message.error != null)
                        {
                            Close(message.error);
                            _transport.Socket.Close();
                            return;
                        }
                        if (_state == State.Connecting)
                        {
                            _state = State.Connected;
                            OnConnected?.Invoke(this);
                        }
                        break;

                    case MessageTypes.Invocation:
                        if (message.target != null && _handlers.TryGetValue(message.target, out Action<Message> handler))
                            Run(handler, message);
                        break;

                    case MessageTypes.Completion:
                        if (message.invocationId != null && _pending.Remove(message.invocationId, out Action<Message> completed))
                            Run(completed, message);
                        break;

                    // This stub sends a ping only as a reply to one from the server. BestHTTP also
                    // sends its own pings on a timer (PingInterval).
                    case MessageTypes.Ping:
                        if (_state == State.Connected)
                            _transport.Socket.Send(Protocol.EncodeMessage(new Message { type = MessageTypes.Ping }));
                        break;

                    case MessageTypes.Close:
                        Close(message.error);
                        _transport.Socket.Close();
                        return;
                }
            }
        }

        /// <summary>A handler's or callback's exception is logged and does not end the connection.</summary>
        static void Run(Action<Message> action, Message message)
        {
            try
            {
                action(message);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>Ends the connection once: waiting calls fail, then OnError (with an error) or OnClosed.</summary>
        void Close(string error)
        {
            if (_state == State.Closed)
                return;
            _state = State.Closed;

            var waiting = new List<Action<Message>>(_pending.Values);
            _pending.Clear();
            foreach (var completed in waiting)
                completed(new Message { type = MessageTypes.Completion, error = error ?? "Connection closed" });

            if (error != null)
                OnError?.Invoke(this, error);
            else
                OnClosed?.Invoke(this);
        }
    }
}
