/*
 * Builds, writes and reads replication messages of three kinds: a remote function call, an actor
 * spawn, and a field or property update. The Make factories fill a request. Serialize writes a
 * header (kind and target flags), then the id and the caller and receiver guids, then a payload
 * that depends on the kind. DeserializeAsync reads the same order back and resolves the guids to
 * live objects through JObjectManager. For actor and variable messages it also applies the result
 * to the receiver, while function messages are only decoded. The write and read order must stay in
 * step.
 */
using System;
using System.IO;
using Zensator.Network;
using Object = UnityEngine.Object;

using UnityEngine;
using System.Threading.Tasks;

namespace Zensator
{
	public class JRpcRequest
	{
		public eReplicationType ReplicationType = eReplicationType.Function;
		public JRpcTargetMask RpcTargetMask = new JRpcTargetMask();
		public long ReplicationId = JUtil.CreateUniqueId();
		/// <summary>
		/// Casts the mask flags straight to the peer type, and gives None when no mask is set.
		/// </summary>
		public eNetPeerType NetPeerType => RpcTargetMask == null ? eNetPeerType.None : (eNetPeerType)RpcTargetMask.Flags;
		public bool IsMulticast => RpcTargetMask.IsMulticast;

		public JRpcObject Caller;
		public JRpcObject Receiver;

		public string FunctionName;
		public object[] FunctionArguments;

		public GameObject SrcActorGO;

		public int VariableReflectionType;
		public string VariableName;
		public string VariableType;
		public object VariableValue;


		// 通用rpc方法 
		public static JRpcRequest Make(JRpcTargetMask rpc_target, JRpcObject caller, JRpcObject net_receiver, string fun_name, params object[] args)
		{
			return new JRpcRequest
			{
				ReplicationType = eReplicationType.Function,
				RpcTargetMask = rpc_target,
				Caller = caller,
				Receiver = net_receiver,
				FunctionName = fun_name,
				FunctionArguments = args,
			};
		}
		/// <summary>
		/// Without a mask argument, the request keeps the default JRpcTargetMask from the field
		/// initializer, so Serialize still has flags to write.
		/// </summary>
		public static JRpcRequest Make(JRpcObject caller, JRpcObject net_receiver, string fun_name, params object[] args)
		{
			return new JRpcRequest
			{
				ReplicationType = eReplicationType.Function,
				Caller = caller,
				Receiver = net_receiver,
				FunctionName = fun_name,
				FunctionArguments = args,
			};
		}

		public static JRpcRequest Make(JRpcObject caller, JRpcObject net_receiver, GameObject src_actor)
		{
			return new JRpcRequest
			{
				ReplicationType = eReplicationType.Actor,
				Caller = caller,
				Receiver = net_receiver,
				SrcActorGO = src_actor,
			};
		}
		public static JRpcRequest Make(JRpcTargetMask rpc_target, JRpcObject caller, JRpcObject net_receiver, GameObject src_actor)
		{
			return new JRpcRequest
			{
				ReplicationType = eReplicationType.Actor,
				Caller = caller,
				Receiver = net_receiver,
				RpcTargetMask = rpc_target,
				SrcActorGO = src_actor,
			};
		}
		public static JRpcRequest MakeVariableReplication(JRpcObject caller, JRpcObject net_receiver, int variableReflectionType, string variableName, object value)
		{
			// A null value records an empty type name, and the assert in Serialize accepts a null
			// value only with that empty name.
			var valueType = null == value ? "" : value.GetType().Name;
			return new JRpcRequest
			{
				ReplicationType = eReplicationType.Variable,
				Caller = caller,
				Receiver = net_receiver,
				VariableReflectionType = variableReflectionType,
				VariableName = variableName,
				VariableValue = value,
				VariableType = valueType
			};
		}

		public void Serialize(BinaryWriter writer)
		{
			// Header
			writer.Write((int)ReplicationType);
			// Serialize needs RpcTargetMask, Caller and Receiver to be non-null, and only the
			// guids of the two objects go on the wire.
			writer.Write(RpcTargetMask.Flags);
			// Data
			writer.Write(ReplicationId);
			writer.Write(Caller.Guid);
			writer.Write(Receiver.Guid);
			if (ReplicationType == eReplicationType.Function)
			{
				writer.Write(FunctionName);
				JFastSerialization.Serialize(writer, FunctionArguments);
			}
			else if (ReplicationType == eReplicationType.Actor)
			{
				JDebug.Assert(SrcActorGO != null);

				JFastSerialization.Serialize(writer, SrcActorGO);
			}
			else if (ReplicationType == eReplicationType.Variable)
			{
				JDebug.Assert(VariableName != null);
				JDebug.Assert(VariableType != null);
				JDebug.Assert(VariableValue != null || VariableType == "");

				JFastSerialization.Serialize(writer, VariableReflectionType);
				JFastSerialization.Serialize(writer, VariableName);
				JFastSerialization.Serialize(writer, VariableType);
				JFastSerialization.Serialize(writer, VariableValue);
			}
		}
		public async Task<eReplicationResult> DeserializeAsync(BinaryReader reader)
		{
			// Makes a new mask instead of writing into the existing one, which Make may have
			// shared with its caller.
			RpcTargetMask = new JRpcTargetMask();
			ReplicationType = (eReplicationType)reader.ReadInt32();
			RpcTargetMask.Flags = reader.ReadInt32();

			ReplicationId = reader.ReadInt64();
			long caller_guid = reader.ReadInt64();
			long receiver_guid = reader.ReadInt64();
			Caller = JObjectManager.Find(caller_guid) as JRpcObject;
			Receiver = JObjectManager.Find(receiver_guid) as JRpcObject;

			// When a guid is unknown, the method returns before reading the payload, so the reader
			// is left at the start of the payload.
			if (null == Caller || null == Receiver)
			{
				JLogger.WriteError("[ERROR][RpcDeserialize] Unknown Actor RecvID-{0}, Caller-{1}", receiver_guid, caller_guid);
				return eReplicationResult.Error_UnknownGuid;
			}

			if ((int)ReplicationType == (int)eReplicationType.Function)
			{
				FunctionName = reader.ReadString();
				// The argument types come from the receiver's method, so the name must resolve
				// before the arguments can be read. The method is not invoked here.
				var method = Receiver.FindMethod(FunctionName);
				if (null == method)
				{
					return eReplicationResult.Error_UnknownMethod;
				}
				FunctionArguments = JFastSerialization.Deserialize(reader, method);
			}
			else if (ReplicationType == eReplicationType.Actor)
			{
				// This is the only branch that awaits, because building the actor is asynchronous.
				var rpc_actor = await JFastSerialization.DeserializeAsync<GameObject>(reader);
				SrcActorGO = rpc_actor;
				if (null == SrcActorGO)
				{
					JLogger.WriteError("[ERROR][RpcDeserialize] Fail Actor Deserialize");
					return eReplicationResult.Error_ActorDeserialize;
				}
				// The receiver is told about the spawn only after the GameObject has deserialized
				// successfully.
				Receiver.OnReplicationSpawn(SrcActorGO);
			}
			else if (ReplicationType == eReplicationType.Variable)
			{
				VariableReflectionType = reader.ReadInt32();
				VariableName = reader.ReadString();
				VariableType = reader.ReadString();
				// Turns the stored type name back into a Type so the value can be decoded.
				VariableValue = JFastSerialization.Deserialize(reader, JUtil.GetType(VariableType));
				// A reflection type of 0 sets a field, and any other value sets a property.
				if (VariableReflectionType == 0)
				{
					JReflection.SetFieldValue(Receiver, VariableName, VariableValue);
				}
				else
				{
					JReflection.SetPropertyValue(Receiver, VariableName, VariableValue);
				}
				// The receiver is notified only after the new value has been assigned.
				Receiver.OnVariableReplication(VariableName);
			}
			return eReplicationResult.Succeed;
		}
	}
}
