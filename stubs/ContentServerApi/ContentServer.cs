// Stand-in for the content server that the web clients (JWebRequest, JUnityWebRequest, JBestWebRequest, JBestWebSocket)
// talk to (the content server is not in this repository): a plain web server on loopback answering as the content
// server does, a JSON array [result, data], where result "" means success. Routes under /api:
//   GET  FieldServer/Get/NAME or FieldServer/Get?fieldName=NAME  -> ["", {server info of field NAME}]
//   POST FieldServer/Open with a JSON body or form fields          -> ["", {the posted server info, ServerID set}]
//   anything else                                                   -> ["Unknown method: PATH"]
// GET /files/NAME answers the bytes of the file NAME in its folder, or 404 Not Found when the folder doesn't hold it
// (or there is no folder); /ws echoes WebSocket text and binary messages.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ContentServerApi
{
    public sealed class ContentServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        int _opened;

        public readonly int Port;
        // The folder whose files GET /files/NAME answers (none when null).
        public readonly string Folder;
        // "METHOD /path?query body" of each request, in arrival order.
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

        public string Url => "http://127.0.0.1:" + Port + "/api";

        /// <summary>Listens at http://127.0.0.1:port/ (the content server's address), serving the files of folder.</summary>
        public ContentServer(int port, string folder = null)
        {
            Port = port;
            Folder = folder;
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            Task.Run(acceptLoop);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        async Task acceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => serve(ctx));
            }
        }

        async Task serve(HttpListenerContext ctx)
        {
            var request = ctx.Request;
            string path = request.Url.AbsolutePath;
            if (request.IsWebSocketRequest)
            {
                Requests.Enqueue("WS " + path);
                await echo((await ctx.AcceptWebSocketAsync(null)).WebSocket);
                return;
            }

            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Requests.Enqueue(request.HttpMethod + " " + request.Url.PathAndQuery + " " + body);

            byte[] reply;
            string contentType = "application/json";
            string file = Folder != null && path.StartsWith("/files/") ? Path.Combine(Folder, Uri.UnescapeDataString(path.Substring("/files/".Length))) : null;
            if (file != null && File.Exists(file))
            {
                reply = File.ReadAllBytes(file);
                contentType = "application/octet-stream";
            }
            else if (path.StartsWith("/files/"))
            {
                ctx.Response.StatusCode = 404;
                reply = Encoding.UTF8.GetBytes("Not Found: " + path);
                contentType = "text/plain";
            }
            else
            {
                reply = Encoding.UTF8.GetBytes(answer(request, path, body));
            }
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = reply.Length;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        string answer(HttpListenerRequest request, string path, string body)
        {
            if (request.HttpMethod == "GET" && path.StartsWith("/api/FieldServer/Get"))
            {
                string name = path.Length > "/api/FieldServer/Get/".Length
                    ? Uri.UnescapeDataString(path.Substring("/api/FieldServer/Get/".Length))
                    : request.QueryString["fieldName"];
                return reply("", new JObject
                {
                    ["ServerType"] = 1, ["ServerName"] = "Field server of " + name, ["ServerIp"] = "127.0.0.1",
                    ["ServerPort"] = 3682, ["FieldName"] = name,
                });
            }
            if (request.HttpMethod == "POST" && path == "/api/FieldServer/Open")
            {
                JObject info;
                if ((request.ContentType ?? "").StartsWith("application/json"))
                {
                    info = JObject.Parse(body);
                }
                else
                {
                    var form = System.Web.HttpUtility.ParseQueryString(body);
                    info = new JObject(form.AllKeys.Select(key => new JProperty(key, form[key])));
                }
                info["ServerID"] = Interlocked.Increment(ref _opened);
                return reply("", info);
            }
            return reply("Unknown method: " + path, null);
        }

        static string reply(string result, JToken data)
        {
            var array = new JArray(result);
            if (data != null) array.Add(data);
            return array.ToString(Formatting.None);
        }

        static async Task echo(WebSocket socket)
        {
            var buffer = new byte[4096];
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var received = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (received.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None);
                        return;
                    }
                    await socket.SendAsync(new ArraySegment<byte>(buffer, 0, received.Count), received.MessageType, received.EndOfMessage, CancellationToken.None);
                }
            }
            catch (WebSocketException)
            {
            }
        }
    }
}
