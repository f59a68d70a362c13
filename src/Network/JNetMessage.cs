using System;
using System.IO;
using System.Text;

namespace Zensator.Network
{
    /// <summary>
    /// One outgoing message, already framed: int32 body size, int32 message code, payload. It is
    /// immutable, so the same message can be sent to many peers.
    /// </summary>
    public class JNetMessage
    {
        public readonly byte[] Buffer;

        /// <summary>
        /// The peer this message is not sent to (set by Except; JNetPeer.SendMessage skips it).
        /// </summary>
        public JNetPeer ExceptPeer { get; private set; }

        JNetMessage(byte[] buffer)
        {
            Buffer = buffer;
        }

        /// <summary>
        /// The same message, not sent to the given peer: a broadcast of it leaves out its sender.
        /// </summary>
        public JNetMessage Except(JNetPeer peer)
        {
            return new JNetMessage(Buffer) { ExceptPeer = peer };
        }

        /// <summary>
        /// The buffer is made at the message's exact size, so there is nothing to reserve; a message
        /// larger than the capacity asked for is reported.
        /// </summary>
        public JNetMessage SetCapacity(int capacity)
        {
            if (Buffer.Length > capacity)
            {
                JLogger.WriteError("[JNetMessage] {0} bytes, over the capacity {1}", Buffer.Length, capacity);
            }
            return this;
        }

        public static JNetMessage Make(eNetMessageCode code, Action<BinaryWriter> fun_write)
        {
            return make((int)code, fun_write);
        }

        /// <summary>
        /// A message with a plain number as its code (the game's own message ids).
        /// </summary>
        public static JNetMessage Make(int code, Action<BinaryWriter> fun_write)
        {
            return make(code, fun_write);
        }

        /// <summary>
        /// The arguments are written one after the other in the JSerialization format, so the
        /// receiver reads them back with JSerialization.Deserialize&lt;T&gt; in the same order.
        /// </summary>
        public static JNetMessage Make(int code, params object[] args)
        {
            return make(code, writer => writeArgs(writer, args));
        }

        public static JNetMessage MakeSimple(string name, params object[] args)
        {
            return MakeSimple(name, writer => writeArgs(writer, args));
        }

        static void writeArgs(BinaryWriter writer, object[] args)
        {
            if (args == null)
                return;
            foreach (var arg in args)
            {
                JSerialization.Serialize(writer, arg);
            }
        }

        /// <summary>
        /// A message named by a string; the receiver finds its handler by that name
        /// (RegisterSimpleMessageHandler).
        /// </summary>
        public static JNetMessage MakeSimple(string name, Action<BinaryWriter> fun_write)
        {
            return make((int)eNetMessageCode.SimpleMessage, writer =>
            {
                writer.Write(name);
                fun_write?.Invoke(writer);
            });
        }

        static JNetMessage make(int code, Action<BinaryWriter> fun_write)
        {
            var stream = JMemoryPool.GetMemoryStream();
            using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                writer.Write(0);
                writer.Write(code);
                fun_write?.Invoke(writer);
                writer.Flush();

                // The size placeholder is filled once the payload is written.
                int body_size = (int)stream.Length - 4;
                stream.Position = 0;
                writer.Write(body_size);
            }

            var message = new JNetMessage(stream.ToArray());
            JMemoryPool.ReturnMemoryStream(stream);
            return message;
        }

        /// <summary>
        /// Message ids of the field traffic, the numbers the game client sends and handles
        /// (JGameNetClient, JGameNetClientMessageDispatcher). They are plain ints, so they go
        /// wherever a message id does.
        /// </summary>
        public static class eType
        {
            public const int C2FS_EnterField = 1001;
            public const int C2FS_ExitField = 1002;
            public const int BroadcastTalkData = 1003;
            public const int Sync_Avatar_Movement = 1004;
            public const int Sync_Avatar_ActionCode = 1005;
            public const int BroadcastDamageData = 1006;
            public const int FieldItemDrop = 1007;
        }
    }
}
