// Stand-in for BestHTTP's WebSocket (the BestHTTP package is not available here), over
// System.Net.WebSockets.ClientWebSocket. Open connects in the background; OnOpen, OnMessage,
// OnBinary, OnClosed and OnError are raised on the main thread, through the SynchronizationContext
// that was current when Open was called (at once on the socket's thread when there was none).
// Sends go out one after another in call order.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, string reason);

    public class WebSocket
    {
        readonly Uri _uri;
        readonly ClientWebSocket _socket = new ClientWebSocket();
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        SynchronizationContext _context;
        bool _closedRaised;

        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;

        public WebSocket(Uri uri)
        {
            _uri = uri;
        }

        public void Open()
        {
            _context = SynchronizationContext.Current;
            _ = RunAsync();
        }

        public void Send(string message)
        {
            _ = SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text);
        }

        public void Send(byte[] buffer)
        {
            _ = SendAsync(buffer, WebSocketMessageType.Binary);
        }

        /// <summary>Starts the closing handshake; OnClosed follows when the server answers.</summary>
        public void Close()
        {
            if (_socket.State == WebSocketState.Open)
                _ = CloseAsync();
            else
                _cancel.Cancel();
        }

        void Raise(Action action)
        {
            // With no SynchronizationContext, the handlers run at once on the thread that received
            // the data, whereas BestHTTP calls them from its own update on Unity's main thread.
            if (_context != null)
                _context.Post(_ => action(), null);
            else
                action();
        }

        void RaiseClosed(ushort code, string message)
        {
            if (_closedRaised)
                return;
            _closedRaised = true;
            Raise(() => OnClosed?.Invoke(this, code, message));
        }

        async Task RunAsync()
        {
            try
            {
                await _socket.ConnectAsync(_uri, _cancel.Token).ConfigureAwait(false);
                Raise(() => OnOpen?.Invoke(this));

                var buffer = new byte[16 * 1024];
                var message = new MemoryStream();
                while (true)
                {
                    WebSocketReceiveResult result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), _cancel.Token).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        if (_socket.State == WebSocketState.CloseReceived)
                            await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false);
                        RaiseClosed((ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty), result.CloseStatusDescription ?? "");
                        return;
                    }

                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;

                    byte[] data = message.ToArray();
                    message.SetLength(0);
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(data);
                        Raise(() => OnMessage?.Invoke(this, text));
                    }
                    else
                    {
                        Raise(() => OnBinary?.Invoke(this, data));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                RaiseClosed((ushort)WebSocketCloseStatus.NormalClosure, "");
            }
            catch (Exception e)
            {
                if (!_closedRaised)
                    Raise(() => OnError?.Invoke(this, e.Message));
            }
        }

        async Task SendAsync(byte[] data, WebSocketMessageType type)
        {
            await _sendLock.WaitAsync().ConfigureAwait(false);
            try
            {
                await _socket.SendAsync(new ArraySegment<byte>(data), type, true, _cancel.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Raise(() => OnError?.Invoke(this, e.Message));
            }
            finally
            {
                _sendLock.Release();
            }
        }

        async Task CloseAsync()
        {
            await _sendLock.WaitAsync().ConfigureAwait(false);
            try
            {
                await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Raise(() => OnError?.Invoke(this, e.Message));
            }
            finally
            {
                _sendLock.Release();
            }
        }
    }
}
