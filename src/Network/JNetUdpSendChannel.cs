/*
 * A send channel for a UDP peer. It drains queued buffers in order, sends each as one datagram to
 * the peer's endpoint through the socket from SendUdpClient, and returns each buffer to the memory
 * pool whether or not the send worked.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Zensator.Network
{
    public class JNetUdpSendChannel : JNetSendChannel_base
    {
        JNetUdpPeer _udp_peer;

        internal JNetUdpSendChannel(JNetPeer netpeer) : base(netpeer, 0)
        {
            this._udp_peer = netpeer as JNetUdpPeer;    
        }

        bool write_buffer(byte[] buffer, int data_size)
        {
            UdpClient udp_client = _udp_peer.SendUdpClient;
            try
            {
                // An error is logged and reported as false, and write_message ignores the result,
                // so a failed datagram is dropped, not retried.
                return udp_client.Send(buffer, data_size, this._udp_peer.IPEndPoint) > 0;
            }
            catch (Exception e)
            {
                JLogger.WriteError("[ERROR]" + e.Message);
            }

            return false;
        }

        protected override void write_message()
        {
            var udp_client = this._udp_peer._udp_client;

            // 여기에서 샌드실패하면 유실

            while (_queued_sends.Count > 0)
            {
                JNetBuffer send_buffer = null;
                if (_queued_sends.TryDequeue(out send_buffer) == false)
                    break;

                this.write_buffer(send_buffer.Buffer, send_buffer.Size);
                // The stream goes back to the pool straight after sending, so the dequeued buffer
                // must not be used past this point.
                JMemoryPool.ReturnMemoryStream(send_buffer.Stream);
            }
        }

        protected override bool need_write_message()
        {
            bool is_need_write = false;

            if(_queued_sends.Count > 0)
            {
                is_need_write = true;
            }

            return is_need_write;
        }
    }
}
