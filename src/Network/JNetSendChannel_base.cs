using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Zensator.Network
{
    /// <summary>
    /// Send side of a peer: SendMessage queues from any thread, WriteLoop writes until Stop. The
    /// loop holds no thread while the queue is empty.
    /// </summary>
    public abstract class JNetSendChannel_base
    {
        protected JNetPeer _net_peer;
        /// <summary>
        /// Pause in milliseconds after each write pass, so sends queued meanwhile go out together;
        /// 0 writes as soon as something is queued.
        /// </summary>
        protected int _send_interval;
        protected ConcurrentQueue<JNetBuffer> _queued_sends = new ConcurrentQueue<JNetBuffer>();
        protected volatile bool _running = true;

        readonly SemaphoreSlim _send_signal = new SemaphoreSlim(0);

        protected JNetSendChannel_base(JNetPeer net_peer, int send_interval)
        {
            _net_peer = net_peer;
            _send_interval = send_interval;
        }

        /// <summary>
        /// Copies the message into a pooled stream; the channel returns the stream after writing.
        /// </summary>
        public void Send(JNetMessage message)
        {
            var stream = JMemoryPool.GetMemoryStream();
            stream.Write(message.Buffer, 0, message.Buffer.Length);
            _queued_sends.Enqueue(new JNetBuffer(stream));
            _send_signal.Release();
        }

        public async Task WriteLoop()
        {
            while (_running)
            {
                if (need_write_message())
                {
                    write_message();
                    if (_send_interval > 0)
                    {
                        await Task.Delay(_send_interval);
                    }
                }
                else
                {
                    await _send_signal.WaitAsync();
                }
            }

            // Whatever is left unsent goes back to the pool.
            while (_queued_sends.TryDequeue(out var send_buffer))
            {
                JMemoryPool.ReturnMemoryStream(send_buffer.Stream);
            }
        }

        public void Stop()
        {
            _running = false;
            _send_signal.Release();
        }

        protected abstract void write_message();
        protected abstract bool need_write_message();
    }
}
