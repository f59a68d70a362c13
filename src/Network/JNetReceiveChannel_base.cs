using System;
using System.Buffers.Binary;
using System.Threading.Tasks;

namespace Zensator.Network
{
    /// <summary>
    /// Receive side of a peer: ReadLoop reads until Stop (or the socket closes) and posts every
    /// message to the peer's MessageDispatcher. It holds no thread while waiting for data.
    /// </summary>
    public abstract class JNetReceiveChannel_base
    {
        /// <summary>
        /// Upper bound of one frame's body, against a corrupt size field.
        /// </summary>
        public const int MaxMessageSize = 16 * 1024 * 1024;

        protected JNetPeer _net_peer;
        protected volatile bool _running = true;

        protected JNetReceiveChannel_base(JNetPeer net_peer)
        {
            _net_peer = net_peer;
        }

        public abstract Task ReadLoop();

        public void Stop()
        {
            _running = false;
        }

        /// <summary>
        /// Frame layout (both TCP and UDP, little-endian): int32 body size, then the body:
        /// int32 message code and the payload. Returns false for a size out of range.
        /// </summary>
        protected static bool read_header(byte[] header, int offset, out int payload_size, out int code)
        {
            int body_size = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(offset));
            code = BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(offset + 4));
            payload_size = body_size - 4;
            return body_size >= 4 && body_size <= MaxMessageSize;
        }

        protected void post_message(JNetPeer sender, int code, byte[] payload)
        {
            _net_peer.MessageDispatcher.PostMessage(sender, code, new JNetBuffer(payload));
        }

        /// <summary>
        /// A broken connection is closed on the dispatching thread, after the messages received
        /// before it. A loop that was stopped on purpose reports nothing.
        /// </summary>
        protected void post_disconnect()
        {
            if (!_running) return;

            var net_peer = _net_peer;
            net_peer.MessageDispatcher.Post(() =>
            {
                if (net_peer._recv_channel == this)
                {
                    net_peer.Disconnect();
                }
            });
        }
    }
}
