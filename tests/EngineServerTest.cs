using System;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Zensator;

namespace Tests
{
    public class EngineServerTest : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so frames and roots
        /// never carry over to the next test.
        /// </summary>
        public void Dispose() => Frames.Reset();

        [Fact]
        public void ClientLogsInThroughRpcToTheStartedEngineServer()
        {
            // A free port is taken for the server and also handed to the client, so both sides are
            // sure to meet on the same port.
            int port = StartProcess.FreePort();
            using var server = new StartProcess("EngineServer", "--port", port.ToString());
            server.WaitFor("OnStartServer(Port:" + port + ")");

            var client = Frames.CreateRoot<JClientRoot>(root =>
            {
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_TcpOneServer;
                root.NetSetting.LoginServerPort = port;
            });
            Task<string> login = null;
            // The login is started as a main-thread command, so login stays null until the
            // scheduler runs it; frames are pumped until the task exists and has finished.
            JScheduler.Instance.AddMainThreadCommand(() => login = client.LoginAsync("tester", "secret"));
            Frames.RunUntil(() => login != null && login.IsCompleted);

            Assert.Equal("", login.Result);
            Assert.Equal("tester", client.MyUser.NetData.LoginID);
            Assert.NotEqual(0, client.MyUser.NetData.UserID);
            // The server lines are awaited after the client checks, because the server prints them
            // in its own process.
            server.WaitFor("[Server] OnNetClientConnected:");
            server.WaitFor("[Login] ID=tester");
        }
    }
}
