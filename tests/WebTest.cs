/*
 * Exercises the web side: a WebServer process answering HTTP GET and POST, a WebClient process
 * reading field server replies through three request classes, JBestWebRequest answered in process
 * by a custom handler, file downloads, a web socket, and JWebListener on a busy port or with a
 * throwing handler. Several facts run starts as separate processes through StartProcess, take
 * ports from StartProcess.FreePort and wait for printed lines with WaitFor. Dispose clears the
 * static JBestWebRequest.CustomWebMessageHandler and resets Frames, so a handler installed by one
 * fact does not answer requests in later ones.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using ContentServerApi;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Network;

namespace Tests
{
    public class WebTest : IDisposable
    {
        public void Dispose()
        {
            JBestWebRequest.CustomWebMessageHandler = null;
            Frames.Reset();
        }

        [Fact]
        public async Task WebServerAnswersGetAndPost()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("WebServer", "--port", port.ToString());
            // Waiting for the listener line keeps the requests from being sent before the server
            // is listening.
            server.WaitFor("[WebServer] JWebListener on http://*:" + port + "/");

            using var http = new HttpClient();
            // GET puts the field name in the path, while POST sends it as a JSON body; both expect
            // a plain "OK" body.
            var get = await http.GetAsync("http://127.0.0.1:" + port + "/api/FieldServer/Get/Field1");
            var post = await http.PostAsync("http://127.0.0.1:" + port + "/api/FieldServer/Open", new StringContent("{\"FieldName\":\"Field2\"}"));

            Assert.Equal(HttpStatusCode.OK, get.StatusCode);
            Assert.Equal("OK", await get.Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.OK, post.StatusCode);
            Assert.Equal("OK", await post.Content.ReadAsStringAsync());
        }

        [Fact]
        public void WebClientParsesTheContentServerRepliesOfEachClient()
        {
            using var content = new ContentServer(StartProcess.FreePort());
            using var client = new StartProcess("WebClient", "--url", content.Url);

            // Each request class makes one GET and one POST. The GETs report server 0 on port
            // 3682, and the POSTs get server IDs 1, 2 and 3 with ports 3701 to 3703 in the order
            // shown, for example Field2 on server 1 at 3701.
            Assert.EndsWith("result=\"\" field=Field1 server=0 127.0.0.1:3682", client.WaitFor("[WebClient] JWebRequest GET:"));
            Assert.EndsWith("result=\"\" field=Field2 server=1 127.0.0.1:3701", client.WaitFor("[WebClient] JWebRequest POST:"));
            Assert.EndsWith("result=\"\" field=Field3 server=0 127.0.0.1:3682", client.WaitFor("[WebClient] JUnityWebRequest GET:"));
            Assert.EndsWith("result=\"\" field=Field4 server=2 127.0.0.1:3702", client.WaitFor("[WebClient] JUnityWebRequest POST:"));
            Assert.EndsWith("result=\"\" field=Field5 server=0 127.0.0.1:3682", client.WaitFor("[WebClient] JBestWebRequest GET:"));
            Assert.EndsWith("result=\"\" field=Field6 server=3 127.0.0.1:3703", client.WaitFor("[WebClient] JBestWebRequest POST:"));
            // Requests records method, path and parameters: here JBestWebRequest sends fieldName
            // as a query string.
            Assert.Contains(content.Requests, r => r.StartsWith("GET /api/FieldServer/Get?fieldName=Field5 "));
            // The JUnityWebRequest POST reaches the server as a form-encoded body beginning with
            // FieldName=Field4.
            Assert.Contains(content.Requests, r => r.StartsWith("POST /api/FieldServer/Open FieldName=Field4&"));
        }

        [Fact]
        public async Task BestWebRequestAnswersInProcessThroughTheCustomHandler()
        {
            // Nothing listens at the base URL: a request that went over the network would fail.
            JWebBase.BaseUrl = "http://127.0.0.1:" + StartProcess.FreePort() + "/api";
            // The handler stands in for the content server, so every answer below comes from
            // OnMessage.
            var handler = new FieldServerDirectory();
            JBestWebRequest.CustomWebMessageHandler = handler;

            // The handler returns a JSON array whose first element is the result text; "" means
            // success, and the second element becomes the typed value.
            var (getResult, found) = await JBestWebRequest.GetWebMessage<JNetData_ServerInfo>("FieldServer/Get", "fieldName", "Field7");
            var (postResult, opened) = await JBestWebRequest.PostWebMessage<JNetData_ServerInfo>("FieldServer/Open", new JNetData_ServerInfo { FieldName = "Field8" });
            // The untyped call returns the result text alone, which for an unknown method is the
            // handler's error message.
            string unknown = await JBestWebRequest.GetWebMessage("Rooms/List");

            Assert.Equal(("", "Field7", 3682), (getResult, found.FieldName, found.ServerPort));
            // ServerID is compared as 1L because it is a long; it is 1 because this is the first
            // Open call the handler has recorded.
            Assert.Equal(("", "Field8", 1L), (postResult, opened.FieldName, opened.ServerID));
            Assert.Equal("Unknown method: Rooms/List", unknown);
            Assert.Equal(new[] { "Get FieldServer/Get", "Post FieldServer/Open", "Get Rooms/List" }, handler.Calls);
        }

        [Fact]
        public void DownloadFileWritesTheFileAndReplacesAnEarlierDownload()
        {
            int port = StartProcess.FreePort();
            string folder = Path.Combine(Path.GetTempPath(), "zensator-content-" + port);
            Directory.CreateDirectory(folder);
            // Each byte is i * 7 truncated to eight bits, so i = 37 gives 259, stored as 3; 200000
            // bytes make a download that is not trivially small.
            var bytes = Enumerable.Range(0, 200000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(Path.Combine(folder, "asset.bin"), bytes);
            string path = Path.Combine(folder, "download.bin");
            try
            {
                using var content = new StartProcess("ContentServer", "--port", port.ToString(), "--files", folder);
                content.WaitFor("[ContentServer] ready on port " + port);
                // The second run finds download.bin already there, and it must still finish with
                // the same bytes in the file.
                for (int run = 0; run < 2; ++run)
                {
                    // The using declaration inside the loop disposes each download process at the
                    // end of its own iteration.
                    using var download = new StartProcess("WebDownload", "--url", "http://127.0.0.1:" + port + "/files/asset.bin", "--file", path);
                    download.WaitFor("[WebDownload] " + path + ": ");
                    Assert.Equal(bytes, File.ReadAllBytes(path));
                }
                string absent = Path.Combine(folder, "absent.bin");
                using var missing = new StartProcess("WebDownload", "--url", "http://127.0.0.1:" + port + "/files/none.bin", "--file", absent);
                // A missing file must produce the 404 line and then "no file", and it must not
                // create the target path.
                missing.WaitFor("the server sent an error. Status Code: 404");
                missing.WaitFor("[WebDownload] " + absent + ": no file");
                Assert.False(File.Exists(absent));
            }
            finally
            {
                // The recursive delete removes asset.bin and any download along with the folder.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WebSocketConnectsToTheUrlItIsGivenAndCloses()
        {
            using var content = new ContentServer(StartProcess.FreePort());
            using var socket = new StartProcess("WebSocket", "--url", "ws://127.0.0.1:" + content.Port + "/ws");

            socket.WaitFor("WebSocket Open!");
            socket.WaitFor("Text Message received from server: hello");
            socket.WaitFor("WebSocket Closed!");
            // The content server records the socket request as "WS /ws", proving the process used
            // the path it was given.
            Assert.Contains("WS /ws", content.Requests);
        }

        [Fact]
        public void WebListenerOnABusyPortReportsFailureWithoutWaitingForConsoleInput()
        {
            // Port 0 lets the system choose a free port; keeping the listener started holds that
            // port, so StartHttpListener cannot bind it.
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            int port = ((IPEndPoint)busy.LocalEndpoint).Port;
            var stdin = Console.In;
            // A console that is open but never types anything.
            using var console = new AnonymousPipeServerStream(PipeDirection.Out);
            // No one ever writes to the pipe, so any console read in StartHttpListener would
            // block, and the 10-second Wait below would fail.
            Console.SetIn(new StreamReader(new AnonymousPipeClientStream(PipeDirection.In, console.ClientSafePipeHandle)));
            try
            {
                // Task.Run lets the test thread give up after the timeout instead of blocking with
                // the listener.
                var start = Task.Run(() => new JWebListener().StartHttpListener(port));
                Assert.True(start.Wait(TimeSpan.FromSeconds(10)), "StartHttpListener is still waiting");
                Assert.False(start.Result);
            }
            finally
            {
                // Restoring stdin and stopping the busy listener happen even when an assertion
                // fails.
                Console.SetIn(stdin);
                busy.Stop();
            }
        }

        // A handler that threw used to leave the request unanswered: the client waited until its own timeout.
        [Fact]
        public async Task WebListenerAnswersAHandlerThatThrowsWithAServerError()
        {
            int port = StartProcess.FreePort();
            var listener = new FailingWebListener();
            Assert.True(listener.StartHttpListener(port));
            try
            {
                // With a 10-second timeout, a request that is never answered throws instead of
                // stalling the test.
                using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var get = await http.GetAsync("http://127.0.0.1:" + port + "/api/FieldServer/Get/Field1");
                Assert.Equal(HttpStatusCode.InternalServerError, get.StatusCode);
            }
            finally
            {
                // Stop closes the listener opened by this fact and frees its port.
                listener.Stop();
            }
        }

        /// <summary>
        /// Every GET handled by this listener throws from ReadDataGet; Stop exposes the protected
        /// _http_listener.
        /// </summary>
        class FailingWebListener : JWebListener
        {
            protected override HttpStatusCode ReadDataGet(HttpListenerContext ctx) => throw new InvalidOperationException("no such field");
            public void Stop() => _http_listener.Stop();
        }

        // An in-process content server: the field server directory of ContentServer, without HTTP.
        class FieldServerDirectory : ICustomWebMessageHandler
        {
            /// <summary>
            /// Records each request as its method and name, in the order OnMessage receives them.
            /// </summary>
            public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();

            public string OnMessage(eWebRequestMethod httpMethod, string method_name, object json, string[] parameters)
            {
                Calls.Add(httpMethod + " " + method_name);
                switch (method_name)
                {
                    case "FieldServer/Get":
                        // parameters holds name and value pairs, so for ("fieldName", "Field7")
                        // parameters[1] is "Field7".
                        return JUtil.ToJson(new object[] { "", new JNetData_ServerInfo { FieldName = parameters[1], ServerIp = "127.0.0.1", ServerPort = 3682 } });
                    case "FieldServer/Open":
                        // For FieldServer/Open, json holds the posted value, here the
                        // JNetData_ServerInfo built by the test.
                        var info = (JNetData_ServerInfo)json;
                        // Calls already includes this request, so the first Open counts 1 and gets
                        // ServerID 1.
                        info.ServerID = Calls.Count(c => c.EndsWith(method_name));
                        return JUtil.ToJson(new object[] { "", info });
                    default:
                        // An unknown method answers with a one-element array holding only the
                        // error text.
                        return JUtil.ToJson(new object[] { "Unknown method: " + method_name });
                }
            }
        }
    }
}
