/*
 * Starts the background send and receive loops for a TCP peer, each on a thread-pool task. A loop
 * starts only when it is requested and its channel field is still null, so repeated calls don't
 * start duplicate loops.
 */
using System.Threading.Tasks;
using System.Net.Sockets;

namespace Zensator.Network
{
    public abstract class JNetTcpPeer : JNetPeer
    {
        public NetworkStream _net_stream;
        public NetworkStream NetStream => _net_stream;

        public override void InitializeNetChannelLoop(bool send_channel = true, bool recv_channel = true)
        {
            if (send_channel && _sender_channel == null) {
                _sender_channel = new JNetTcpSendChannel(this);
                Task.Run(() => {
                    _sender_channel.WriteLoop();
                });
            }
            if (recv_channel && _recv_channel == null) {
                _recv_channel = new JNetTcpReceiveChannel(this);
                Task.Run(() => {
                    _recv_channel.ReadLoop();
                });
            }
        }
    }
}
