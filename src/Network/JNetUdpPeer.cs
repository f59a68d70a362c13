/*
 * The base UDP peer holds a socket and an endpoint, and starts background send and receive loops
 * on demand. A peer with a UDP parent sends through its parent's socket, found by following
 * SendUdpClient up the chain, so many remote endpoints share one listener socket. A peer counts as
 * connected only while it has a send channel. Disconnect stops the loops, raises
 * OnNetDisconnected, then closes and drops the socket.
 */
using UnityEngine;

using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;


namespace Zensator.Network
{
    public abstract class JNetUdpPeer : JNetPeer
	{
        public UdpClient _udp_client;   
        public IPEndPoint _ipEndPoint;
        
        public virtual bool IsUdpListener => false;
		public JNetUdpPeer ParentUdpPeer => _parent_peer as JNetUdpPeer;
        public IPEndPoint IPEndPoint => _ipEndPoint;
        public virtual UdpClient SendUdpClient => (ParentUdpPeer != null) ? ParentUdpPeer.SendUdpClient : _udp_client;


        public override void Disconnect()
        {
            bool is_connected = IsConnected();
            
            if (is_connected == false) return;

            if(is_connected == true)
            {
                StopNetChannelLoop();
                JEventHandler.ExecuteEvent("OnNetDisconnected", this);
            }

			if(_udp_client != null) _udp_client.Close();
			_udp_client = null;
		}

		public void Dispose() => Disconnect();

		public override bool IsConnected() => _sender_channel != null;

		public override void InitializeNetChannelLoop(bool send_channel = true, bool recv_channel = true)
		{
			// The null checks keep a repeated call from starting a second loop; each loop runs on
			// its own pool task.
			if (send_channel && _sender_channel == null)
			{
				_sender_channel = new JNetUdpSendChannel(this);
				Task.Run(() => { _sender_channel.WriteLoop(); });
			}

			if (recv_channel && _recv_channel == null)
			{
				_recv_channel = new JNetUdpReceiveChannel(this);
				Task.Run(() => { _recv_channel.ReadLoop(); });
			}
		}

		public void SendRawData(IPEndPoint endpoint, byte[] datagram, int size)
		{
			if(_udp_client != null)
				_udp_client.Send(datagram, size, endpoint);
		}
	}
}
