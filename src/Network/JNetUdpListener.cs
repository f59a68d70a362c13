/*
 * A UDP server peer that binds one socket to a local endpoint and runs send and receive loops on
 * it. FindSendPeer maps each remote endpoint to a passive client, which is created the first time
 * that endpoint is seen and reused after that. Because the listener is its parent, each of these
 * clients sends through the listener's socket.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Zensator.Network
{
	public class JNetUdpListener : JNetUdpPeer
	{
        protected IPEndPoint _listen_end_point;
		protected Dictionary<IPEndPoint, JNetPeer> _connection_lookup = new Dictionary<IPEndPoint, JNetPeer>();

        public override bool IsUdpListener => true;

		public virtual void StartServer(int port) => StartServer(new IPEndPoint(IPAddress.Any, port));

        public virtual void StartServer(IPEndPoint endpoint)
		{
			_listen_end_point = endpoint;

			_udp_client = new UdpClient(_listen_end_point);
			InitializeNetChannelLoop(true, true);

            JLogger.WriteFormat("[JUdpListener] StartServer");
        }
		
        public virtual void StopServer()
		{
			DisconnectAll();
			Disconnect();

            JLogger.WriteFormat("[JUdpListener] CloseServer");
        }

        /// <summary>
        /// The lookup relies on IPEndPoint value equality, so address and port together identify a
        /// sender.
        /// </summary>
        public override JNetPeer FindSendPeer(IPEndPoint ipEndPoint)
		{
			if (_connection_lookup.ContainsKey(ipEndPoint))
				return _connection_lookup[ipEndPoint];

			JNetUdpClient udp_passive_client = new JNetUdpClient();
			udp_passive_client.InitializeServerClient(this, ipEndPoint);
			_connection_lookup[ipEndPoint] = udp_passive_client;

			return udp_passive_client;
		}
	}
}
