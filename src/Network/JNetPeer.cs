using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Zensator.Network
{
    /// <summary>
    /// Base of every network connection (TCP and UDP). A peer owns a send channel and a receive
    /// channel, each looping on a pool thread. Received messages are queued in MessageDispatcher
    /// and handled on the main thread by Update().
    /// </summary>
    public abstract class JNetPeer
    {
        public JNetSendChannel_base _sender_channel;
        public JNetReceiveChannel_base _recv_channel;
        public JNetPeer _parent_peer;

        /// <summary>
        /// The server (or listener) that accepted this connection; null for a connection of its
        /// own.
        /// </summary>
        public JNetPeer ParentPeer { get => _parent_peer; set => _parent_peer = value; }

        public virtual string IpAddress => "";

        /// <summary>
        /// Free slot for the owner of the connection (JUser sets itself here).
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// A server hands its own dispatcher to every accepted client, so handlers registered on
        /// the server serve all of its clients and the server's Update dispatches for them.
        /// </summary>
        public JNetDispatcher MessageDispatcher { get; set; } = new JNetDispatcher();

        /// <summary>
        /// Sub-connections (accepted clients). Changed on the main thread only.
        /// </summary>
        public List<JNetPeer> Connections { get; } = new List<JNetPeer>();

        /// <summary>
        /// Call once a frame on the main thread: runs the handlers of the messages received since.
        /// </summary>
        public virtual void Update()
        {
            MessageDispatcher.Dispatch();
        }

        public abstract void InitializeNetChannelLoop(bool send_channel = true, bool recv_channel = true);

        public virtual bool IsConnected() => _sender_channel != null;

        public virtual void Disconnect()
        {
            StopNetChannelLoop();
        }

        /// <summary>
        /// The peer a received message is answered through. A listener answers each remote
        /// endpoint through its own sub-peer.
        /// </summary>
        public virtual JNetPeer FindSendPeer(IPEndPoint ipEndPoint)
        {
            return this;
        }

        public virtual void RemoveSubConnection(JNetTcpClient net_client)
        {
            Connections.Remove(net_client);
        }

        /// <summary>
        /// Stops both loops; messages still queued for sending are dropped.
        /// </summary>
        public void StopNetChannelLoop()
        {
            var sender_channel = _sender_channel;
            var recv_channel = _recv_channel;
            _sender_channel = null;
            _recv_channel = null;

            sender_channel?.Stop();
            recv_channel?.Stop();
        }

        public void DisconnectAll()
        {
            // Each Disconnect removes itself from Connections, so walk a copy.
            foreach (var connection in Connections.ToArray())
            {
                connection.Disconnect();
            }
            Connections.Clear();
        }

        /// <summary>
        /// Queues the message on the send channel and returns at once; the write happens on the
        /// channel's thread.
        /// </summary>
        public eNetSendResult SendMessage(JNetMessage message)
        {
            if (message.ExceptPeer == this)
            {
                return eNetSendResult.Sent;
            }
            var sender_channel = _sender_channel;
            if (sender_channel == null)
            {
                return eNetSendResult.FailedNotConnected;
            }

            sender_channel.Send(message);
            return eNetSendResult.Sent;
        }

        /// <summary>
        /// Sends a message named by a string (JNetMessage.MakeSimple) with the arguments in the
        /// JSerialization format.
        /// </summary>
        public eNetSendResult SendSimpleMessage(string id, params object[] args)
        {
            return SendMessage(JNetMessage.MakeSimple(id, args));
        }

        public eNetSendResult SendSimpleMessage(string id, Action<BinaryWriter> fun_write)
        {
            return SendMessage(JNetMessage.MakeSimple(id, fun_write));
        }

        /// <summary>
        /// Sends to every sub-connection except one (null excepts none).
        /// </summary>
        public void Broadcast(JNetMessage message, JNetPeer except)
        {
            foreach (var connection in Connections)
            {
                if (connection != except)
                {
                    connection.SendMessage(message);
                }
            }
        }

        public void RegisterMessageHandler(int id, Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
        {
            MessageDispatcher.RegisterMessageHandler(id, handler, overwrite);
        }

        public void RegisterSimpleMessageHandler(string id, Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
        {
            MessageDispatcher.RegisterSimpleMessageHandler(id, handler, overwrite);
        }

        /// <summary>
        /// While paused, received messages stay queued (in order) until Resume.
        /// </summary>
        public void PauseNetMessageDispatcher()
        {
            MessageDispatcher.Paused = true;
        }

        public void ResumeNetMessageDispatcher()
        {
            MessageDispatcher.Paused = false;
        }
    }
}
