using System.Collections.Concurrent;
using System.IO;

namespace Zensator.Network
{
    /// <summary>
    /// Reuses the memory streams that outgoing messages are written into. Safe from any thread.
    /// </summary>
    public static class JMemoryPool
    {
        const int MaxPooledStreams = 256;
        const int MaxPooledCapacity = 64 * 1024;

        static readonly ConcurrentBag<MemoryStream> _memory_streams = new ConcurrentBag<MemoryStream>();

        public static MemoryStream GetMemoryStream()
        {
            if (_memory_streams.TryTake(out var stream))
                return stream;

            return new MemoryStream();
        }

        /// <summary>
        /// The stream comes back empty on its next GetMemoryStream. Oversized streams and those
        /// beyond the pool's size are left to the collector.
        /// </summary>
        public static void ReturnMemoryStream(MemoryStream stream)
        {
            if (stream == null || stream.Capacity > MaxPooledCapacity || _memory_streams.Count >= MaxPooledStreams)
                return;

            stream.SetLength(0);
            _memory_streams.Add(stream);
        }
    }
}
