/*
 * Holds what an RPC send returns and turns the later response into values. JRpcMediator.RpcRequest
 * fills _receiver and _replication_id only when the call succeeded, and those two link the object
 * to its reply. WaitReturn awaits _receiver.WaitRpcMessage for that id, while Return registers a
 * callback through _receiver.RegisterRpcResponseHandler under the same id. On the reply side,
 * JRpcHelper.RpcResponse writes the receiver guid and this id, and OnNetRecvRPCResponse reads both
 * before passing the reader on. Every decoder here therefore starts at the payload and reads
 * values in type-parameter order.
 */
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    
    /// <summary>
    /// RPC调用后产生的对象，内部封装了一个Task;
    /// 后续通过Task获取返回结果;
    /// </summary>
    public class JRpcCallResult
    {
        /// <summary>
        /// Status of the send. For SingleMode or WrongArguments the mediator returns this object
        /// without _receiver, so check for Succeed before waiting or binding a reply.
        /// </summary>
        public eRpcResult _result;
        /// <summary>
        /// Id copied from the JRpcRequest and used as the key the response is matched on. Waits and
        /// handlers for different calls on the same receiver therefore do not mix.
        /// </summary>
        public long _replication_id;
        /// <summary>
        /// Object the request was sent through. Both reply paths dereference it.
        /// </summary>
        public JRpcObject _receiver;
        /// <summary>
        /// Sets only the status; the other fields are filled by an object initializer at the call
        /// site.
        /// </summary>
        public JRpcCallResult(eRpcResult result)
        {
            _result = result;
        }

        #region 绑定返回
        /// <summary>
        /// Raw form that returns the reader already past the guid and id header, for callers who
        /// decode the payload themselves.
        /// </summary>
        public async Task<BinaryReader> WaitReturn()
        {
            return await _receiver.WaitRpcMessage(_replication_id);
        }

        public async Task<T1> WaitReturn<T1>()
        {
            var return_reader = await _receiver.WaitRpcMessage(_replication_id);
            // The awaiting overloads decode with JFastSerialization.DeserializeAsync, one await
            // per value. The Return callbacks below use the synchronous Deserialize on the same
            // format.
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            return arg1;
        }

        public async Task<(T1, T2)> WaitReturn<T1, T2>()
        {
            // ConfigureAwait(true) behaves like a plain await: the continuation resumes on the
            // captured context, the same as in the other overloads.
            var reader = await _receiver.WaitRpcMessage(_replication_id).ConfigureAwait(true);
            // Each await finishes before the next value is read, so values come off the reader
            // strictly in order. With WaitReturn<int, string>, the int is read first and the
            // string comes from the bytes after it.
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(reader);
            return (arg1, arg2);
        }
        public async Task<(T1, T2, T3)> WaitReturn<T1, T2, T3>()
        {
            var return_reader = await _receiver.WaitRpcMessage(_replication_id);
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(return_reader);
            T3 arg3 = await JFastSerialization.DeserializeAsync<T3>(return_reader);
            return (arg1, arg2, arg3);
        }
        public async Task<(T1, T2, T3, T4)> WaitReturn<T1, T2, T3, T4>()
        {
            var return_reader =  await _receiver.WaitRpcMessage(_replication_id);
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(return_reader);
            T3 arg3 = await JFastSerialization.DeserializeAsync<T3>(return_reader);
            T4 arg4 = await JFastSerialization.DeserializeAsync<T4>(return_reader);
            return (arg1, arg2, arg3, arg4);
        }
        public async Task<(T1, T2, T3, T4, T5)> WaitReturn<T1, T2, T3, T4, T5>()
        {
            var return_reader =  await _receiver.WaitRpcMessage(_replication_id);
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(return_reader);
            T3 arg3 = await JFastSerialization.DeserializeAsync<T3>(return_reader);
            T4 arg4 = await JFastSerialization.DeserializeAsync<T4>(return_reader);
            T5 arg5 = await JFastSerialization.DeserializeAsync<T5>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5);
        }
        public async Task<(T1, T2, T3, T4, T5, T6)> WaitReturn<T1, T2, T3, T4, T5, T6>()
        {
            var return_reader =  await _receiver.WaitRpcMessage(_replication_id);
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(return_reader);
            T3 arg3 = await JFastSerialization.DeserializeAsync<T3>(return_reader);
            T4 arg4 = await JFastSerialization.DeserializeAsync<T4>(return_reader);
            T5 arg5 = await JFastSerialization.DeserializeAsync<T5>(return_reader);
            T6 arg6 = await JFastSerialization.DeserializeAsync<T6>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5, arg6);
        }
        public async Task<(T1, T2, T3, T4, T5, T6, T7)> WaitReturn<T1, T2, T3, T4, T5, T6, T7>()
        {
            var return_reader =  await _receiver.WaitRpcMessage(_replication_id);
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(return_reader);
            T3 arg3 = await JFastSerialization.DeserializeAsync<T3>(return_reader);
            T4 arg4 = await JFastSerialization.DeserializeAsync<T4>(return_reader);
            T5 arg5 = await JFastSerialization.DeserializeAsync<T5>(return_reader);
            T6 arg6 = await JFastSerialization.DeserializeAsync<T6>(return_reader);
            T7 arg7 = await JFastSerialization.DeserializeAsync<T7>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5, arg6, arg7);
        }
        /// <summary>
        /// Eight values is the largest supported tuple. Larger replies need the raw WaitReturn
        /// overload.
        /// </summary>
        public async Task<(T1, T2, T3, T4, T5, T6, T7, T8)> WaitReturn<T1, T2, T3, T4, T5, T6, T7, T8>()
        {
            var return_reader =  await _receiver.WaitRpcMessage(_replication_id);
            T1 arg1 = await JFastSerialization.DeserializeAsync<T1>(return_reader);
            T2 arg2 = await JFastSerialization.DeserializeAsync<T2>(return_reader);
            T3 arg3 = await JFastSerialization.DeserializeAsync<T3>(return_reader);
            T4 arg4 = await JFastSerialization.DeserializeAsync<T4>(return_reader);
            T5 arg5 = await JFastSerialization.DeserializeAsync<T5>(return_reader);
            T6 arg6 = await JFastSerialization.DeserializeAsync<T6>(return_reader);
            T7 arg7 = await JFastSerialization.DeserializeAsync<T7>(return_reader);
            T8 arg8 = await JFastSerialization.DeserializeAsync<T8>(return_reader);
            return (arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
        }

        /// <summary>
        /// The handler receives the reader positioned at the payload. OnNetRecvRPCResponse calls a
        /// stored handler for this id once and then removes it, so a second response with the same
        /// id finds nothing to call.
        /// </summary>
        public void Return(System.Action<System.IO.BinaryReader> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, handler);
        }
        /// <summary>
        /// Each typed Return overload wraps the handler: the wrapper decodes the values
        /// synchronously in type-parameter order and then calls the handler with them.
        /// </summary>
        public void Return<T1>(System.Action<T1> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                handler(arg1);
            });
        }

        /// <summary>
        /// For example, Return&lt;int, string&gt;((n, s) =&gt; ...) reads the int and then the
        /// string from the reply before calling the lambda.
        /// </summary>
        public void Return<T1, T2>(System.Action<T1, T2> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                handler(arg1, arg2);
            });
        }

        public void Return<T1, T2, T3>(System.Action<T1, T2, T3> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                T3 arg3 = JFastSerialization.Deserialize<T3>(reader);
                handler(arg1, arg2, arg3);
            });
        }

        public void Return<T1, T2, T3, T4>(System.Action<T1, T2, T3, T4> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                T3 arg3 = JFastSerialization.Deserialize<T3>(reader);
                T4 arg4 = JFastSerialization.Deserialize<T4>(reader);
                handler(arg1, arg2, arg3, arg4);
            });
        }

        public void Return<T1, T2, T3, T4, T5>(System.Action<T1, T2, T3, T4, T5> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                T3 arg3 = JFastSerialization.Deserialize<T3>(reader);
                T4 arg4 = JFastSerialization.Deserialize<T4>(reader);
                T5 arg5 = JFastSerialization.Deserialize<T5>(reader);
                handler(arg1, arg2, arg3, arg4, arg5);
            });
        }

        public void Return<T1, T2, T3, T4, T5, T6>(System.Action<T1, T2, T3, T4, T5, T6> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                T3 arg3 = JFastSerialization.Deserialize<T3>(reader);
                T4 arg4 = JFastSerialization.Deserialize<T4>(reader);
                T5 arg5 = JFastSerialization.Deserialize<T5>(reader);
                T6 arg6 = JFastSerialization.Deserialize<T6>(reader);
                handler(arg1, arg2, arg3, arg4, arg5, arg6);
            });
        }

        public void Return<T1, T2, T3, T4, T5, T6, T7>(System.Action<T1, T2, T3, T4, T5, T6, T7> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                T3 arg3 = JFastSerialization.Deserialize<T3>(reader);
                T4 arg4 = JFastSerialization.Deserialize<T4>(reader);
                T5 arg5 = JFastSerialization.Deserialize<T5>(reader);
                T6 arg6 = JFastSerialization.Deserialize<T6>(reader);
                T7 arg7 = JFastSerialization.Deserialize<T7>(reader);
                handler(arg1, arg2, arg3, arg4, arg5, arg6, arg7);
            });
        }

        /// <summary>
        /// The wrapper runs inside the mediator's response handling, so an exception from
        /// Deserialize or from the handler is raised there, not at registration.
        /// </summary>
        public void Return<T1, T2, T3, T4, T5, T6, T7, T8>(System.Action<T1, T2, T3, T4, T5, T6, T7, T8> handler)
        {
            _receiver.RegisterRpcResponseHandler(_replication_id, (reader) =>
            {
                T1 arg1 = JFastSerialization.Deserialize<T1>(reader);
                T2 arg2 = JFastSerialization.Deserialize<T2>(reader);
                T3 arg3 = JFastSerialization.Deserialize<T3>(reader);
                T4 arg4 = JFastSerialization.Deserialize<T4>(reader);
                T5 arg5 = JFastSerialization.Deserialize<T5>(reader);
                T6 arg6 = JFastSerialization.Deserialize<T6>(reader);
                T7 arg7 = JFastSerialization.Deserialize<T7>(reader);
                T8 arg8 = JFastSerialization.Deserialize<T8>(reader);
                handler(arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
            });
        }
        #endregion
        #region 远程创建Actor并绑定返回
        /// <summary>
        /// Awaits _receiver.WaitObjectReplication for the given name and returns the GameObject it
        /// yields.
        /// </summary>
        public async Task<GameObject> WaitReturnObject(string name)
        {
            return await _receiver.WaitObjectReplication(name);
        }

        /// <summary>
        /// Typed form that waits for a replicated object by component type T instead of by name.
        /// </summary>
        public async Task<T> WaitReturnObject<T>()where T:Component
        {
            return await _receiver.WaitObjectReplication<T>();
        }
        #endregion
    }
}
