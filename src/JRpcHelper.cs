/*
 * Carries what is needed to answer an incoming RPC: the receiving object, the calling peer and the
 * call's replication id. JRpcMediator.OnNetRecvRPC fills these on the receiver's shared RpcHelper
 * before invoking the method. RpcResponse then writes them back as the header that
 * OnNetRecvRPCResponse reads.
 */
using System.IO;
using Zensator.Network;

namespace Zensator
{
    /// <summary>
    /// RPC内部辅助对象;
    /// 内部记录了Rpc的发送者及回执等相关信息;
    /// </summary>
    public class JRpcHelper 
    {
        public JRpcObject ReceiverActor;
        public JNetPeer NetSender;	// 即消息发起者
        public long ReplicationId;

        /// <summary>
        /// 消息发送者
        /// </summary>
        public JUser SenderUser
        {
            // Null when there is no sender, or when the peer's Tag is not a JUser.
            get { return NetSender == null ? null : NetSender.Tag as JUser; }
        }

        /// <summary>
        /// 在RPC执行前克隆对象，以便RPC执行完成后，还能进行回执通信
        /// </summary>
        /// <returns></returns>
        public JRpcHelper Clone()
        {
            // A copy of the three fields is needed because the mediator overwrites the shared
            // helper on the next incoming call.
            return new JRpcHelper()
            {
                ReceiverActor = ReceiverActor,
                NetSender = NetSender,
                ReplicationId = ReplicationId
            };
        }

        public void RpcResponse(params object[] args)
        {
            var message = JNetMessage.Make(eNetMessageCode.Rpc_Response, (writer) =>
            {
                // A missing receiver is written as guid 0.
                long guid = ReceiverActor == null ? 0 : ReceiverActor.Guid;
                writer.Write(guid);
                // The header is the guid followed by the replication id, both Int64, matching the
                // two ReadInt64 calls in OnNetRecvRPCResponse.
                writer.Write(ReplicationId);
                JFastSerialization.Serialize(writer, args);
            });
            NetSender.SendMessage(message);
        }
        
        /// <summary>
        /// 根据强类型进行回复
        /// </summary>
        /// <param name="fun_write"></param>
        public void RpcResponse(System.Action<BinaryWriter> fun_write)
        {
            var message = JNetMessage.Make(eNetMessageCode.Rpc_Response, (writer) =>
            {
                long guid = ReceiverActor == null ? 0 : ReceiverActor.Guid;
                writer.Write(guid);
                writer.Write(ReplicationId);
                fun_write(writer);
            });
            NetSender.SendMessage(message);
        }
        
    }

}
