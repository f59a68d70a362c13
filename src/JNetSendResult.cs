/*
 * Wraps the outcome of sending a network message and lets the caller collect the reply. The
 * three-argument constructor records the sending JObject and the JNetPeer. The two method families
 * then use that pair either to await a reply (WaitReturn, through Sender.WaitNetResponse with
 * NetPeer and a message id) or to register a callback (Return, through
 * Sender.RegisterSimpleMessageHandler). Both families decode a reply the same way: values are read
 * one after another from a single BinaryReader in type-parameter order, so that order must match
 * the order in which the other side wrote them. Sender must be set before any of these methods is
 * called.
 */
using System.Threading.Tasks;
using Zensator.Network;

namespace Zensator
{
    /// <summary>
    /// 发送网络包以后返回的结果
    /// </summary>
    public class JNetSendResult
    {
        /// <summary>
        /// Outcome code of the send. It is the only field the single-argument constructor fills, so
        /// check it before relying on Sender or NetPeer.
        /// </summary>
        public eNetSendResult Result;
        /// <summary>
        /// Object that owns the reply wait or handler registration. Every WaitReturn and Return
        /// overload dereferences it, so it must be non-null, as the three-argument constructor
        /// makes it.
        /// </summary>
        public JObject Sender;
        public JNetPeer NetPeer;
        /// <summary>
        /// Result-only form that leaves Sender and NetPeer null, so the object can report a status
        /// but cannot wait for or bind a reply.
        /// </summary>
        public JNetSendResult(eNetSendResult result)
        {
            Result = result;
        }
        /// <summary>
        /// Full form needed by every reply method. Sender and NetPeer together select which
        /// response is waited for.
        /// </summary>
        public JNetSendResult(JObject sender, JNetPeer netPeer, eNetSendResult result)
        {
            Sender = sender;
            NetPeer = netPeer;
            Result = result;
        }

        #region 绑定返回
        /// <summary>
        /// Lowest-level wait that hands back the raw reader at the reply payload and leaves
        /// decoding to the caller. The typed overloads below make the same call and then decode.
        /// </summary>
        public async Task<System.IO.BinaryReader> WaitReturnReader(string messageId)
        {
            return await Sender.WaitNetResponse(NetPeer, messageId);
        }

        public async Task<string> WaitReturn(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            // A single string reply is read with BinaryReader.ReadString, which expects a
            // length-prefixed string, not through JSerialization. The other side must therefore
            // have written it with the matching BinaryWriter.Write(string).
            string result =return_reader.ReadString();
            return result;
        }

        /// <summary>
        /// Decodes exactly one value of type T1 with JSerialization.Deserialize from the awaited
        /// reader.
        /// </summary>
        public async Task<T1> WaitReturn<T1>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            return arg1;
        }

        /// <summary>
        /// The multi-value overloads share one reader, and each Deserialize call advances its
        /// position. For example, WaitReturn&lt;int, string&gt; consumes the int first, then the
        /// string after it, and returns both as a tuple. Swapping the type order would misread the
        /// payload.
        /// </summary>
        public async Task<(T1, T2)> WaitReturn<T1, T2>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            return (arg1, arg2);
        }
        public async Task<(T1, T2, T3)> WaitReturn<T1, T2, T3>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            T3 arg3 = JSerialization.Deserialize<T3>(return_reader);
            return (arg1, arg2, arg3);
        }
        public async Task<(T1, T2, T3, T4)> WaitReturn<T1, T2, T3, T4>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            T3 arg3 = JSerialization.Deserialize<T3>(return_reader);
            T4 arg4 = JSerialization.Deserialize<T4>(return_reader);
            return (arg1, arg2, arg3, arg4);
        }
        public async Task<(T1, T2, T3, T4, T5)> WaitReturn<T1, T2, T3, T4, T5>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            T3 arg3 = JSerialization.Deserialize<T3>(return_reader);
            T4 arg4 = JSerialization.Deserialize<T4>(return_reader);
            T5 arg5 = JSerialization.Deserialize<T5>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5);
        }
        public async Task<(T1, T2, T3, T4, T5, T6)> WaitReturn<T1, T2, T3, T4, T5, T6>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            T3 arg3 = JSerialization.Deserialize<T3>(return_reader);
            T4 arg4 = JSerialization.Deserialize<T4>(return_reader);
            T5 arg5 = JSerialization.Deserialize<T5>(return_reader);
            T6 arg6 = JSerialization.Deserialize<T6>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5, arg6);
        }
        public async Task<(T1, T2, T3, T4, T5, T6, T7)> WaitReturn<T1, T2, T3, T4, T5, T6, T7>(string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            T3 arg3 = JSerialization.Deserialize<T3>(return_reader);
            T4 arg4 = JSerialization.Deserialize<T4>(return_reader);
            T5 arg5 = JSerialization.Deserialize<T5>(return_reader);
            T6 arg6 = JSerialization.Deserialize<T6>(return_reader);
            T7 arg7 = JSerialization.Deserialize<T7>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5, arg6, arg7);
        }
        /// <summary>
        /// Eight values is the largest arity on the awaiting side. Replies with more values need
        /// the raw-reader overload.
        /// </summary>
        public async Task<(T1, T2, T3, T4, T5, T6, T7, T8)> WaitReturn<T1, T2, T3, T4, T5, T6, T7, T8>(
            string messageId)
        {
            var return_reader = await Sender.WaitNetResponse(NetPeer, messageId);
            T1 arg1 = JSerialization.Deserialize<T1>(return_reader);
            T2 arg2 = JSerialization.Deserialize<T2>(return_reader);
            T3 arg3 = JSerialization.Deserialize<T3>(return_reader);
            T4 arg4 = JSerialization.Deserialize<T4>(return_reader);
            T5 arg5 = JSerialization.Deserialize<T5>(return_reader);
            T6 arg6 = JSerialization.Deserialize<T6>(return_reader);
            T7 arg7 = JSerialization.Deserialize<T7>(return_reader);
            T8 arg8 = JSerialization.Deserialize<T8>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
        }

        /// <summary>
        /// Callback counterpart of WaitReturnReader: the handler is passed through unchanged and
        /// receives both the peer and the raw reader.
        /// </summary>
        public void Return(string messageId, System.Action<JNetPeer, System.IO.BinaryReader> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, handler);
        }

        /// <summary>
        /// Each typed Return overload registers a wrapper rather than the handler itself. The
        /// wrapper ignores the peer argument, decodes the payload, and only then calls the handler.
        /// </summary>
        public void Return(string messageId, System.Action<string> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                // As in WaitReturn(string), decoding uses ReadString, so the reply must be a
                // single length-prefixed string.
                string ret = reader.ReadString();
                handler(ret);
            });
        }
        /// <summary>
        /// Registration happens immediately. Decoding and the handler call happen only when Sender
        /// invokes the wrapper, so exceptions from Deserialize surface there, not here.
        /// </summary>
        public void Return<T1>(string messageId, System.Action<T1> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                handler(arg1);
            });
        }

        /// <summary>
        /// Inside the wrapper, decoding follows the type parameters exactly as in the matching
        /// WaitReturn overload, so both forms read the same reply format.
        /// </summary>
        public void Return<T1, T2>(string messageId, System.Action<T1, T2> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                handler(arg1, arg2);
            });
        }

        public void Return<T1, T2, T3>(string messageId, System.Action<T1, T2, T3> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                T3 arg3 = JSerialization.Deserialize<T3>(reader);
                handler(arg1, arg2, arg3);
            });
        }

        public void Return<T1, T2, T3, T4>(string messageId, System.Action<T1, T2, T3, T4> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                T3 arg3 = JSerialization.Deserialize<T3>(reader);
                T4 arg4 = JSerialization.Deserialize<T4>(reader);
                handler(arg1, arg2, arg3, arg4);
            });
        }

        public void Return<T1, T2, T3, T4, T5>(string messageId, System.Action<T1, T2, T3, T4, T5> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                T3 arg3 = JSerialization.Deserialize<T3>(reader);
                T4 arg4 = JSerialization.Deserialize<T4>(reader);
                T5 arg5 = JSerialization.Deserialize<T5>(reader);
                handler(arg1, arg2, arg3, arg4, arg5);
            });
        }

        public void Return<T1, T2, T3, T4, T5, T6>(string messageId, System.Action<T1, T2, T3, T4, T5, T6> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                T3 arg3 = JSerialization.Deserialize<T3>(reader);
                T4 arg4 = JSerialization.Deserialize<T4>(reader);
                T5 arg5 = JSerialization.Deserialize<T5>(reader);
                T6 arg6 = JSerialization.Deserialize<T6>(reader);
                handler(arg1, arg2, arg3, arg4, arg5, arg6);
            });
        }

        public void Return<T1, T2, T3, T4, T5, T6, T7>(string messageId, System.Action<T1, T2, T3, T4, T5, T6, T7> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                T3 arg3 = JSerialization.Deserialize<T3>(reader);
                T4 arg4 = JSerialization.Deserialize<T4>(reader);
                T5 arg5 = JSerialization.Deserialize<T5>(reader);
                T6 arg6 = JSerialization.Deserialize<T6>(reader);
                T7 arg7 = JSerialization.Deserialize<T7>(reader);
                handler(arg1, arg2, arg3, arg4, arg5, arg6, arg7);
            });
        }

        /// <summary>
        /// Eight values is also the maximum for callbacks, matching the largest WaitReturn
        /// overload.
        /// </summary>
        public void Return<T1, T2, T3, T4, T5, T6, T7, T8>(string messageId, System.Action<T1, T2, T3, T4, T5, T6, T7, T8> handler)
        {
            Sender.RegisterSimpleMessageHandler(messageId, (peer, reader) =>
            {
                T1 arg1 = JSerialization.Deserialize<T1>(reader);
                T2 arg2 = JSerialization.Deserialize<T2>(reader);
                T3 arg3 = JSerialization.Deserialize<T3>(reader);
                T4 arg4 = JSerialization.Deserialize<T4>(reader);
                T5 arg5 = JSerialization.Deserialize<T5>(reader);
                T6 arg6 = JSerialization.Deserialize<T6>(reader);
                T7 arg7 = JSerialization.Deserialize<T7>(reader);
                T8 arg8 = JSerialization.Deserialize<T8>(reader);
                handler(arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
            });
        }

        #endregion
    }
}
