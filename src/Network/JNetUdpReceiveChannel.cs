using System;
using System.Net;
using System.Net.Sockets;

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
        public override void ReadLoop()
        {
            UdpClient udp_client = _udp_peer._udp_client;

            while (_running && udp_client != null)
            {
                IPEndPoint remote_end_point = null;
                byte[] datagram;
                try
                {
                    datagram = udp_client.Receive(ref remote_end_point);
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
