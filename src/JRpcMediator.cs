/*
 * Routes RPC traffic in both directions. RpcRequest serializes a JRpcRequest, picks the target
 * peers, sends it through the receiver and returns a JRpcCallResult that can wait for the reply.
 * OnNetRecvRPC decodes an incoming request, primes the receiver's shared RpcHelper and invokes the
 * named method by reflection. OnNetRecvRPCResponse matches a reply to its handler by guid and
 * replication id.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Rpc中介者;
    /// 内部对接Rpc的调用以及调用的回执处理;
    /// </summary>
    public class JRpcMediator
    {
        /// <summary>
        /// Set by the constructor, so the most recently constructed mediator is the one reachable
        /// here.
        /// </summary>
        public static JRpcMediator Instance;

        public JRpcMediator()
        {
            Instance = this;
        }

        public JEngineRoot EngineRoot { get; set; }
        /// <summary>
        /// Requires EngineRoot to be assigned before any request whose target type is Unknown.
        /// </summary>
        public bool IsServer => EngineRoot.IsServer;


        public virtual JRpcCallResult RpcRequest(JRpcRequest rpc_request)
        {
            // Single mode is checked before a missing receiver, and neither case sends anything.
            if (JEngineBase.IsSingleMode)
            {
                return new JRpcCallResult(eRpcResult.SingleMode);
            }

            if (null == rpc_request.Receiver)
            {
                return new JRpcCallResult(eRpcResult.WrongArguments);
            }

            var message = MakeNetMessageRequest(rpc_request);

            // 最终发送时的目标掩码
            eNetPeerType target_mask = rpc_request.NetPeerType;

            // 如果请求为隐式，则需要补全网络目标类型: 此处不考虑发送给用户是服务器本身的情况
            if (eNetPeerType.Unknown == target_mask)
            {
                // For example, a server sending with Unknown targets ProjectMine, and a client
                // targets Server.
                target_mask = IsServer ? eNetPeerType.ProjectMine : eNetPeerType.Server;
            }
            
            // 真正发送
            rpc_request.Receiver.NetSendMessage(target_mask, message);
            // Succeed means the message was handed to the receiver for sending. The id lets the
            // caller wait for the reply.
            return new JRpcCallResult(eRpcResult.Succeed)
            {
                _receiver = rpc_request.Receiver,
                _replication_id = rpc_request.ReplicationId
            };
        }

        public static JNetMessage MakeNetMessageRequest(JRpcRequest rpc_request)
        {
            var message = JNetMessage.Make(eNetMessageCode.Rpc_Request,
                (writer) => { rpc_request.Serialize(writer); });
            return message;
        }

        /// <summary>
        /// Re-wraps the first Size bytes of an already-serialized buffer as a request, without
        /// decoding them.
        /// </summary>
        public static JNetMessage MakeNetMessageRequest(JNetBuffer net_buffer)
        {
            var message = JNetMessage.Make(eNetMessageCode.Rpc_Request,
                writer => { writer.Write(net_buffer.Buffer, 0, net_buffer.Size); });
            return message;
        }

        public virtual async Task<bool> OnNetRecvRPC(JNetPeer sender, BinaryReader reader, JNetBuffer netBuffer)
        {
            // 立即开启引用累加器，供延迟执行
            netBuffer.AutoDisposeStream = false;
            
            JRpcRequest rpc_request = new JRpcRequest();
            
            // The stream must outlive this await, which is why automatic disposal was turned off
            // above. It is disposed explicitly at the end.
            var replication_result = await rpc_request.DeserializeAsync(reader);
            
            JRpcObject receiver = rpc_request.Receiver;
            if (eReplicationResult.Error_UnknownGuid == replication_result || eReplicationResult.Error_ActorDeserialize == replication_result)
            {
                return false;
            }

            // 是Rpc调用
            switch (rpc_request.ReplicationType)
            {
                // Only function calls are dispatched. Other replication types fall through, and an
                // unknown method name is skipped, yet both cases still return true.
                case eReplicationType.Function:
                {
                    var method_info = receiver.FindMethod(rpc_request.FunctionName);
                    if (method_info != null)
                    {
                        // The helper is shared per receiver and overwritten on every call, so a
                        // method that replies after an await should Clone it first.
                        receiver.RpcHelper.ReceiverActor = receiver;
                        receiver.RpcHelper.NetSender = sender;
                        receiver.RpcHelper.ReplicationId = rpc_request.ReplicationId;
                        method_info.Invoke(receiver, rpc_request.FunctionArguments);
                    }
                }
                    break;

            }
            
            netBuffer.Stream.Dispose();
            return true;
        }

        public virtual void OnNetRecvRPCResponse(JNetPeer sender, BinaryReader reader)
        {
            // Reads the header written by JRpcHelper.RpcResponse. An unknown guid or a non-RPC
            // object drops the reply.
            long guid = reader.ReadInt64();
            JRpcObject owner = JObjectManager.Find(guid) as JRpcObject;
            if (null == owner)
            {
                return;
            }
            long replication_id = reader.ReadInt64();
            if (owner.RpcResponseHandlers.ContainsKey(replication_id))
            {
                // The reader is now at the payload. The handler runs once and is then removed, so
                // duplicate responses are ignored.
                owner.RpcResponseHandlers[replication_id](reader);
                owner.RpcResponseHandlers.Remove(replication_id);
            }
        }
        public static JObject _default_rpc_handler;


    }
}
