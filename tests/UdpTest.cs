using System;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UdpTest : IDisposable
    {
        public void Dispose() => Frames.Reset();

        // Two UdpClients say hello to the started UdpServer on loopback; the listener answers each through the peer it
        // keeps for that sender, so each client gets its own hello back.
        [Fact]
        public void UdpServerAnswersEachClientOnLoopback()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("UdpServer", "--port", port.ToString());
            server.WaitFor("[JUdpListener] StartServer");

            var clients = Enumerable.Range(0, 2)
                .Select(_ => (UdpPeerHost)Scenes.Create(StartOptions.Parse(new[] { "UdpClient", "--server-port", port.ToString() })))
                .ToArray();
            Frames.RunUntil(() => clients.All(c => c.Received.Count > 0));

            foreach (var client in clients)
            {
                var local = "127.0.0.1:" + ((System.Net.IPEndPoint)client.Peer._udp_client.Client.LocalEndPoint).Port;
                Assert.Equal("hello from " + local, client.Received[0]);
                server.WaitFor("[UdpServer] udp_hello from " + local + ": hello from " + local);
            }
        }
    }
}
