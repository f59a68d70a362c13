// Stand-in for the content server's SignalR hub at /clienthub (the content server is not in this repository): an
// ASP.NET Core SignalR hub over WebSockets speaking the JSON hub protocol (records ended by 0x1E), on loopback. The hub
// methods that the clients call: CSSyncUser(userId) names the connection's user; AddToGroup(group) and
// RemoveFromGroup(group) put the connection in a group or take it out (answering with the group's name);
// CSGroupMessage(msgType, message) sends OnGroupMessage(sender's user id, msgType, message) to every connection of the
// caller's groups, the caller's own too. Pings are answered; a connection that closes leaves its groups.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ContentServerHub
{
    public sealed class ClientHub : IDisposable
    {
        const char Separator = (char)0x1E;

        sealed class Connection
        {
            public WebSocket Socket;
            public string UserId = "";
            public readonly HashSet<string> Groups = new HashSet<string>();
            public readonly SemaphoreSlim Sending = new SemaphoreSlim(1, 1);
        }

        readonly HttpListener _listener = new HttpListener();
        readonly List<Connection> _connections = new List<Connection>();
        readonly CancellationTokenSource _stop = new CancellationTokenSource();

        /// <summary>Listens at http://127.0.0.1:port/api/clienthub (the content server's address and the hub's path).</summary>
        public ClientHub(int port)
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/api/clienthub/");
            _listener.Start();
            _ = acceptAsync();
        }

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Close();
        }

        async Task acceptAsync()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                // Only WebSocket upgrades are served here; a SignalR negotiate POST or any other
                // plain HTTP request gets 400, whereas an ASP.NET Core SignalR hub answers
                // negotiation and also offers its other transports.
                if (!context.Request.IsWebSocketRequest)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }
                _ = serveAsync(context);
            }
        }

        async Task serveAsync(HttpListenerContext context)
        {
            var connection = new Connection();
            try
            {
                connection.Socket = (await context.AcceptWebSocketAsync(null).ConfigureAwait(false)).WebSocket;
                lock (_connections) _connections.Add(connection);
                var buffer = new byte[8192];
                var text = new StringBuilder();
                bool handshaken = false;
                while (connection.Socket.State == WebSocketState.Open)
                {
                    var received = await connection.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), _stop.Token).ConfigureAwait(false);
                    if (received.MessageType == WebSocketMessageType.Close)
                        break;
                    text.Append(Encoding.UTF8.GetString(buffer, 0, received.Count));
                    if (!received.EndOfMessage)
                        continue;
                    string data = text.ToString();
                    text.Clear();
                    foreach (string record in data.Split(Separator))
                    {
                        if (record.Length == 0)
                            continue;
                        // The first record is taken as the handshake whatever it holds, and it is
                        // always accepted, whereas an ASP.NET Core SignalR server answers an
                        // unsupported protocol with an error in the handshake reply.
                        if (!handshaken)
                        {
                            // The handshake ({"protocol":"json","version":1}) is answered with an empty object.
                            handshaken = true;
                            await sendAsync(connection, "{}").ConfigureAwait(false);
                            continue;
                        }
                        await receiveAsync(connection, record).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (_connections) _connections.Remove(connection);
                connection.Socket?.Dispose();
            }
        }

        async Task receiveAsync(Connection connection, string record)
        {
            using var message = JsonDocument.Parse(record);
            var root = message.RootElement;
            int type = root.GetProperty("type").GetInt32();
            // Each ping is answered with a ping here, whereas an ASP.NET Core SignalR server does
            // not answer pings but sends its own on a keep-alive timer, which this stub never
            // does.
            if (type == 6) // ping
            {
                await sendAsync(connection, "{\"type\":6}").ConfigureAwait(false);
                return;
            }
            if (type != 1) // only invocations call the hub
                return;

            string target = root.GetProperty("target").GetString();
            var arguments = root.TryGetProperty("arguments", out JsonElement args) ? args : default;
            string argument(int i) => arguments.ValueKind == JsonValueKind.Array && arguments.GetArrayLength() > i
                ? (arguments[i].ValueKind == JsonValueKind.String ? arguments[i].GetString() : arguments[i].GetRawText()) : "";
            string result = null, error = null;
            switch (target)
            {
                case "CSSyncUser":
                    connection.UserId = argument(0);
                    break;
                case "AddToGroup":
                    lock (_connections) connection.Groups.Add(argument(0));
                    result = argument(0);
                    break;
                case "RemoveFromGroup":
                    lock (_connections) connection.Groups.Remove(argument(0));
                    result = argument(0);
                    break;
                case "CSGroupMessage":
                    {
                        string invocation = "{\"type\":1,\"target\":\"OnGroupMessage\",\"arguments\":["
                            + JsonSerializer.Serialize(connection.UserId) + "," + JsonSerializer.Serialize(argument(0)) + "," + JsonSerializer.Serialize(argument(1)) + "]}";
                        var receivers = new List<Connection>();
                        lock (_connections)
                        {
                            foreach (var other in _connections)
                                if (other.Groups.Overlaps(connection.Groups))
                                    receivers.Add(other);
                        }
                        foreach (var other in receivers)
                            await sendAsync(other, invocation).ConfigureAwait(false);
                        break;
                    }
                default:
                    error = "Unknown hub method '" + target + "'";
                    break;
            }

            if (root.TryGetProperty("invocationId", out JsonElement id))
            {
                string completion = "{\"type\":3,\"invocationId\":" + JsonSerializer.Serialize(id.GetString())
                    + (error != null ? ",\"error\":" + JsonSerializer.Serialize(error) : ",\"result\":" + JsonSerializer.Serialize(result)) + "}";
                await sendAsync(connection, completion).ConfigureAwait(false);
            }
        }

        static async Task sendAsync(Connection connection, string record)
        {
            var bytes = Encoding.UTF8.GetBytes(record + Separator);
            await connection.Sending.WaitAsync().ConfigureAwait(false);
            try
            {
                if (connection.Socket.State == WebSocketState.Open)
                    await connection.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception)
            {
            }
            finally
            {
                connection.Sending.Release();
            }
        }
    }
}
