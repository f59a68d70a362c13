using System;
using System.IO;

namespace Zensator.Network
{
    /// <summary>
    /// Bytes of one message in flight. On the send side it holds the whole frame in a pooled
    /// stream; on the receive side the payload after the message code.
    /// </summary>
    public class JNetBuffer : IDisposable
    {
        public byte[] Buffer;
        public int Size;
        public MemoryStream Stream;
        /// <summary>
        /// The dispatcher disposes a received buffer after its handler returns. A handler that
        /// keeps reading after an await clears this and disposes the buffer itself.
        /// </summary>
        public bool AutoDisposeStream = true;

        public JNetBuffer(MemoryStream stream)
        {
            Stream = stream;
            Buffer = stream.GetBuffer();
            Size = (int)stream.Length;
        }

        public JNetBuffer(byte[] payload)
        {
            Buffer = payload;
            Size = payload.Length;
            Stream = new MemoryStream(payload, 0, payload.Length, false, true);
        }

        public void Dispose()
        {
            Stream?.Dispose();
            Stream = null;
        }
    }
}
