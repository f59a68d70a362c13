using System;

namespace Zensator.Network
{
    public class JNetTcpSendChannel : JNetSendChannel_base
    {
        JNetTcpPeer _tcp_peer;

        internal JNetTcpSendChannel(JNetPeer netpeer) : base(netpeer, 0)
        {
            this._tcp_peer = netpeer as JNetTcpPeer;
        }

        /// <summary>
        /// Writes every queued frame in order. A failed write drops the rest of the queue; the
        /// receive loop sees the same broken connection and closes the peer.
        /// </summary>
        protected override void write_message()
        {
            var net_stream = _tcp_peer.NetStream;

            while (_queued_sends.TryDequeue(out var send_buffer))
            {
                try
                {
                    if (_running && net_stream != null)
                    {
                        net_stream.Write(send_buffer.Buffer, 0, send_buffer.Size);
                    }
                }
                catch (Exception e)
                {
                    if (_running)
                    {
                        JLogger.WriteError("[TCP] Send failed: {0}", e.Message);
                    }
                    net_stream = null;
                }
                JMemoryPool.ReturnMemoryStream(send_buffer.Stream);
            }
        }

        protected override bool need_write_message()
        {
            return _queued_sends.Count > 0;
        }
    }
}
