using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Zensator.Network
{
    public class JNetUdpReceiveChannel : JNetReceiveChannel_base
    {
        JNetUdpPeer _udp_peer;

        internal JNetUdpReceiveChannel(JNetPeer netpeer) : base(netpeer)
        {
            this._udp_peer = netpeer as JNetUdpPeer;
        }

        /// <summary>
        /// One message per datagram, framed as over TCP. Each datagram is answered through the
        /// peer FindSendPeer gives for its source (a listener keeps one sub-peer per endpoint).
        /// Ends when the socket is closed.
        /// </summary>
        public override async Task ReadLoop()
        {
            UdpClient udp_client = _udp_peer._udp_client;

            while (_running && udp_client != null)
            {
                UdpReceiveResult received;
                try
                {
                    received = await udp_client.ReceiveAsync();
                }
                catch (SocketException)
                {
                    // A closed socket ends the loop; anything else (an ICMP port unreachable
                    // from an earlier send) only loses that datagram.
                    if (!_running) break;
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }

                byte[] datagram = received.Buffer;
                IPEndPoint remote_end_point = received.RemoteEndPoint;
                if (datagram.Length < 8
                    || !read_header(datagram, 0, out int payload_size, out int code)
                    || payload_size != datagram.Length - 8)
                {
                    JLogger.WriteWarning("[UDP] Broken datagram from {0}", remote_end_point);
                    continue;
                }

                byte[] payload = new byte[payload_size];
                Buffer.BlockCopy(datagram, 8, payload, 0, payload_size);

                post_message(_udp_peer.FindSendPeer(remote_end_point), code, payload);
            }
        }
    }
}
