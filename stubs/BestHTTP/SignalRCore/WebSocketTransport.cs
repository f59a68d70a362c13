// Stand-in for BestHTTP SignalRCore's WebSocket transport: a hub connection over the WebSocket
// stand-in, at the hub's address with the ws/wss scheme (no negotiation step).
using System;

namespace BestHTTP.SignalRCore
{
    public class WebSocketTransport : ITransport
    {
        public WebSocketTransport(Uri hubUri)
        {
            var builder = new UriBuilder(hubUri);
            builder.Scheme = hubUri.Scheme == Uri.UriSchemeHttps || hubUri.Scheme == "wss" ? "wss" : "ws";
            Socket = new WebSocket.WebSocket(builder.Uri);
        }

        public TransportTypes TransportType => TransportTypes.WebSocket;

        internal WebSocket.WebSocket Socket { get; }
    }
}
