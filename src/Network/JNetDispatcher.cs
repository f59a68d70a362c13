using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace Zensator.Network
{
    /// <summary>
    /// Queue between the receive threads and the main thread. Channels post received messages
    /// (and connection drops) from their threads; Dispatch runs them in arrival order on the
    /// thread that calls it. With JNetBase.SimulationMaxLag above 0 every message is held back by
    /// a random lag, without reordering.
    /// </summary>
    public class JNetDispatcher
    {
        struct QueuedCommand
        {
            public long DeliverTick;
            public Action Command;
        }

        readonly ConcurrentQueue<QueuedCommand> _queued_commands = new ConcurrentQueue<QueuedCommand>();
        readonly Dictionary<int, Action<JNetPeer, BinaryReader>> _handlers = new Dictionary<int, Action<JNetPeer, BinaryReader>>();
        readonly Dictionary<string, Action<JNetPeer, BinaryReader>> _simple_handlers = new Dictionary<string, Action<JNetPeer, BinaryReader>>();

        public bool Paused { get; set; }

        /// <summary>
        /// With overwrite false an existing handler for the id is kept.
        /// </summary>
        public void RegisterMessageHandler(int id, Action<JNetPeer, BinaryReader> handler, bool overwrite)
        {
            if (!overwrite && _handlers.ContainsKey(id))
            {
                JLogger.WriteWarning("[Net] Message handler {0} already registered.", id);
                return;
            }
            _handlers[id] = handler;
        }

        public void RegisterSimpleMessageHandler(string id, Action<JNetPeer, BinaryReader> handler, bool overwrite)
        {
            if (!overwrite && _simple_handlers.ContainsKey(id))
            {
                JLogger.WriteWarning("[Net] Simple message handler {0} already registered.", id);
                return;
            }
            _simple_handlers[id] = handler;
        }

        /// <summary>
        /// Called on a receive thread. The buffer holds the payload that follows the code.
        /// </summary>
        public void PostMessage(JNetPeer sender, int code, JNetBuffer net_buffer)
        {
            Post(() => dispatch_message(sender, code, net_buffer));
        }

        /// <summary>
        /// Runs the command on the dispatching thread, in order with the received messages.
        /// </summary>
        public void Post(Action command)
        {
            long deliver_tick = Environment.TickCount64;
            if (JNetBase.SimulationMaxLag > 0)
            {
                float lag = JNetBase.SimulationMinLag + (float)Random.Shared.NextDouble() * (JNetBase.SimulationMaxLag - JNetBase.SimulationMinLag);
                deliver_tick += (long)(lag * 1000.0f);
            }
            _queued_commands.Enqueue(new QueuedCommand { DeliverTick = deliver_tick, Command = command });
        }

        public void Dispatch()
        {
            long now = Environment.TickCount64;
            while (!Paused && _queued_commands.TryPeek(out var queued) && queued.DeliverTick <= now)
            {
                _queued_commands.TryDequeue(out queued);
                queued.Command();
            }
        }

        void dispatch_message(JNetPeer sender, int code, JNetBuffer net_buffer)
        {
            var reader = new BinaryReader(net_buffer.Stream);
            try
            {
                Action<JNetPeer, BinaryReader> handler = null;
                switch (code)
                {
                    case (int)eNetMessageCode.Rpc_Request:
                        // The mediator may finish after an await; it then disposes the buffer itself.
                        recv_rpc_request(sender, reader, net_buffer);
                        break;
                    case (int)eNetMessageCode.Rpc_Response:
                        JRpcMediator.Instance.OnNetRecvRPCResponse(sender, reader);
                        break;
                    case (int)eNetMessageCode.SimpleMessage:
                        string name = reader.ReadString();
                        if (_simple_handlers.TryGetValue(name, out handler))
                            handler(sender, reader);
                        else
                            JLogger.WriteWarning("[Net] No handler for simple message {0}.", name);
                        break;
                    default:
                        if (_handlers.TryGetValue(code, out handler))
                            handler(sender, reader);
                        else
                            JLogger.WriteWarning("[Net] No handler for message {0}.", code);
                        break;
                }
            }
            catch (Exception e)
            {
                JLogger.WriteError("[Net] Message {0} failed: {1}", code, e);
            }
            finally
            {
                if (net_buffer.AutoDisposeStream)
                {
                    net_buffer.Dispose();
                }
            }
        }

        async void recv_rpc_request(JNetPeer sender, BinaryReader reader, JNetBuffer net_buffer)
        {
            try
            {
                await JRpcMediator.Instance.OnNetRecvRPC(sender, reader, net_buffer);
            }
            catch (Exception e)
            {
                JLogger.WriteError("[Net] Rpc request failed: {0}", e);
            }
        }
    }
}
