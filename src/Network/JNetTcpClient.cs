using System.Net;
using System.Net.Sockets;

namespace Zensator.Network
{
    /// <summary>
    /// One TCP connection: on the server, an accepted client; on the client, the base of
    /// JNetTcpClientConnector.
    /// </summary>
    public class JNetTcpClient : JNetTcpPeer
    {
        protected TcpClient _tcp_client;
        protected string _ip_address = "";

        public int RemotePort { get; set; }

        public override string IpAddress => _ip_address;

        public JNetTcpClient()
        {
        }

        /// <summary>
        /// Takes an accepted socket without starting the channel loops: the server first hands
        /// over its dispatcher, then starts them.
        /// </summary>
        public JNetTcpClient(TcpClient tcp_client)
        {
            attach(tcp_client);
        }

        /// <summary>
        /// Takes a connected socket and starts sending and receiving.
        /// </summary>
        public void InitializeNetStream(TcpClient tcp_client)
        {
            attach(tcp_client);
            InitializeNetChannelLoop(true, true);
        }

        void attach(TcpClient tcp_client)
        {
            _tcp_client = tcp_client;
            _tcp_client.NoDelay = true;
            _net_stream = tcp_client.GetStream();

            var remote_end_point = (IPEndPoint)tcp_client.Client.RemoteEndPoint;
            _ip_address = remote_end_point.Address.ToString();
            RemotePort = remote_end_point.Port;
        }

        public override bool IsConnected() => _tcp_client != null && _sender_channel != null;

        /// <summary>
        /// Closes the socket and tells the owner: the parent server drops the sub-connection,
        /// then OnClientDisconnected (on this client, for JUser) and OnNetDisconnected fire.
        /// Safe to call twice.
        /// </summary>
        public override void Disconnect()
        {
            if (_tcp_client == null) return;

            StopNetChannelLoop();
            _tcp_client.Close();
            _tcp_client = null;
            _net_stream = null;

            ParentPeer?.RemoveSubConnection(this);
            JEventHandler.ExecuteEvent(this, JEvents.OnClientDisconnected);
            JEventHandler.ExecuteEvent("OnNetDisconnected", this);
        }
    }
}
