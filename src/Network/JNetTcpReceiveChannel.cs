/*
 * Reads one peer's TCP byte stream as a run of frames, each an 8-byte header followed by a payload
 * whose size the header gives, and hands each complete frame to post_message with its code.
 * read_fully keeps reading until a whole header or payload is in, because one stream read can
 * return fewer bytes than asked. The loop ends on a closed stream, a header that read_header
 * rejects, or an exception, and post_disconnect then runs once.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Zensator.Network
{
    public class JNetTcpReceiveChannel : JNetReceiveChannel_base
    {
        JNetTcpPeer _tcp_peer;

        internal JNetTcpReceiveChannel(JNetPeer netpeer) : base(netpeer)
        {
            this._tcp_peer = netpeer as JNetTcpPeer;
        }

        /// <summary>
        /// Reads length-prefixed frames until the stream ends or fails, then reports the drop.
        /// </summary>
        public override async Task ReadLoop()
        {
            NetworkStream net_stream = _tcp_peer.NetStream;
            byte[] header = new byte[8];

            try
            {
                while (_running && net_stream != null)
                {
                    if (!await read_fully(net_stream, header, header.Length))
                        break;

                    if (!read_header(header, 0, out int payload_size, out int code))
                    {
                        JLogger.WriteError("[TCP] Broken frame from {0}", _tcp_peer.IpAddress);
                        break;
                    }

                    // The header buffer is reused for every frame, but each payload gets a new
                    // array sized from the header, so every posted payload is its own.
                    byte[] payload = new byte[payload_size];
                    if (!await read_fully(net_stream, payload, payload_size))
                        break;

                    post_message(_tcp_peer, code, payload);
                }
            }
            catch (Exception e)
            {
                // After Stop has cleared _running, the exception is not logged, though
                // post_disconnect still runs below.
                if (_running)
                {
                    JLogger.Write("[TCP] Connection lost: {0}", e.Message);
                }
            }

            post_disconnect();
        }

        /// <summary>
        /// False when the remote side closed the stream before size bytes arrived.
        /// </summary>
        static async Task<bool> read_fully(NetworkStream net_stream, byte[] buffer, int size)
        {
            int offset = 0;
            while (offset < size)
            {
                // Example: a size of 8 arriving as 5 bytes and then 3 moves offset from 0 to 5 to
                // 8 and returns true; a read of 0 returns false.
                int read = await net_stream.ReadAsync(buffer, offset, size - offset);
                if (read <= 0)
                    return false;
                offset += read;
            }
            return true;
        }
    }
}
