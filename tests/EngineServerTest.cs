/*
 * Tests an engine server run in its own process and the field replication of RPC requests. The
 * login test starts the server on a free port and points a single-TCP-server client root at it. It
 * then runs frames until a main-thread login completes and checks both the client's user data and
 * the server's log.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Zensator;

namespace Tests
{
    public class EngineServerTest : IDisposable
    {
        /// <summary>
        /// Clears the frame loop's state after each test.
        /// </summary>
        public void Dispose() => Frames.Reset();

        [Fact]
        public void ClientLogsInThroughRpcToTheStartedEngineServer()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("EngineServer", "--port", port.ToString());
            server.WaitFor("OnStartServer(Port:" + port + ")");

            var client = Frames.CreateRoot<JClientRoot>(root =>
            {
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_TcpOneServer;
                root.NetSetting.LoginServerPort = port;
            });
            Task<string> login = null;
            // The login starts only when the frame loop runs this command, so the wait below
            // checks for null first.
            JScheduler.Instance.AddMainThreadCommand(() => login = client.LoginAsync("tester", "secret"));
            Frames.RunUntil(() => login != null && login.IsCompleted);

            Assert.Equal("", login.Result);
            Assert.Equal("tester", client.MyUser.NetData.LoginID);
            Assert.NotEqual(0, client.MyUser.NetData.UserID);
            server.WaitFor("[Server] OnNetClientConnected:");
            server.WaitFor("[Login] ID=tester");
        }

        public class Sign : JRpcObject
        {
            public string Text;
        }

        [Fact]
        public void ANullFieldMarkedDirtyReachesTheReceiverAsNull()
        {
            var sign = new GameObject("Sign").AddComponent<Sign>();
            var stream = new MemoryStream();
            JRpcRequest.MakeVariableReplication(sign, sign, 0, "Text", null).Serialize(new BinaryWriter(stream));
            // Text is set after serializing, so null after reading proves the replicated null was
            // applied.
            sign.Text = "old";
            stream.Position = 0;

            Assert.Equal(eReplicationResult.Succeed, new JRpcRequest().DeserializeAsync(new BinaryReader(stream)).Result);
            Assert.Null(sign.Text);
        }
    }
}
