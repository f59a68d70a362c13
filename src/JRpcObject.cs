/*
 * Base for networked objects. It builds JRpcRequest values for calls, spawns and variable
 * replication, all sent through JRpcMediator.Instance. It also offers async waits that finish when
 * a handler for a replication id is invoked or when OnReplicationSpawn receives a matching
 * GameObject. Only one object-replication wait is pending at a time, and replies to incoming calls
 * go through a lazily created JRpcHelper.
 */
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

namespace Zensator
{
	public class JRpcObject : JObject
	{
		public virtual eNetRole NetRole { get; set; }

		public virtual eNetRole NetRemoteRole { get; set; }

		/// <summary>
		/// Registering the same replication id again replaces the earlier handler.
		/// </summary>
		public virtual Dictionary<long, Action<BinaryReader>> RpcResponseHandlers
		{
			get
			{
				if (null == _rpc_response_handlers)
				{
					_rpc_response_handlers = new Dictionary<long, Action<BinaryReader>>();
				}
				return _rpc_response_handlers;
			}
		}

		protected Dictionary<long, Action<BinaryReader>> _rpc_response_handlers;


		/// <summary>
		/// Every instance overload builds a request and ends here.
		/// </summary>
		public static JRpcCallResult RpcRequest(JRpcRequest replication)
		{
			return JRpcMediator.Instance.RpcRequest(replication);
		}
		/// <summary>
		/// This object is both caller and target, and no target mask is passed.
		/// </summary>
		public JRpcCallResult RpcRequest(string fun_name, params object[] args)
		{
			return RpcRequest(JRpcRequest.Make(this, this, fun_name, args));
		}
		public JRpcCallResult RpcRequest(JRpcTargetMask rpc_target, string fun_name, params object[] args)
		{
			return RpcRequest(JRpcRequest.Make(rpc_target, this, this, fun_name, args));
		}
		public JRpcCallResult RpcRequest(JRpcTargetMask rpc_target, JRpcObject caller, string fun_name, params object[] args)
		{
			return RpcRequest(JRpcRequest.Make(rpc_target, caller, this, fun_name, args));
		}
		/// <summary>
		/// The peer type is converted to a mask with JRpcTargetMask.Make.
		/// </summary>
		public JRpcCallResult RpcRequest(eNetPeerType net_target, string fun_name, params object[] args)
		{
			return RpcRequest(JRpcRequest.Make(JRpcTargetMask.Make(net_target), this, this, fun_name, args));
		}
		public JRpcCallResult RpcRequest(eNetPeerType net_target, JRpcObject caller, string fun_name, params object[] args)
		{
			return RpcRequest(JRpcRequest.Make(JRpcTargetMask.Make(net_target), caller, this, fun_name, args));
		}

		/// <summary>
		/// Targets every peer by default.
		/// </summary>
		public virtual JRpcCallResult RpcSpawn(GameObject src_actor)
		{
			return RpcSpawn(JRpcTargetMask.Make(eNetPeerType.All), src_actor);
		}
		public virtual JRpcCallResult RpcSpawn(JRpcObject rpc_target, GameObject src_actor)
		{
			return RpcRequest(JRpcRequest.Make(this, rpc_target, src_actor));
		}
		public virtual JRpcCallResult RpcSpawn(JRpcTargetMask rpc_target, GameObject src_actor)
		{
			return RpcRequest(JRpcRequest.Make(rpc_target, this, this, src_actor));
		}
		public virtual JRpcCallResult RpcSpawn(JRpcTargetMask rpc_target, JRpcObject caller, GameObject src_actor)
		{
			return RpcRequest(JRpcRequest.Make(rpc_target, caller, this, src_actor));
		}

		/// <summary>
		/// Holds a pending wait: OnReplicationSpawn matches a GameObject by Name or by
		/// ComponentType and completes Tcs with it.
		/// </summary>
		public class TempObjectReplicationHelper
		{
			public string Name;
			public Type ComponentType;
			public TaskCompletionSource<GameObject> Tcs = new TaskCompletionSource<GameObject>();
		}
		protected TempObjectReplicationHelper _objectReplicationHelper;

		/// <summary>
		/// The task finishes only when something invokes the registered handler for replication_id;
		/// registering alone completes nothing.
		/// </summary>
		public async Task<BinaryReader> WaitRpcMessage(long replication_id)
		{
			var tcs = new TaskCompletionSource<BinaryReader>();
			RegisterRpcResponseHandler(replication_id, (reader) => { tcs.SetResult(reader); });

			return await tcs.Task;
		}

		public virtual void RegisterRpcResponseHandler(long replication_id, Action<BinaryReader> handler)
		{
			RpcResponseHandlers[replication_id] = handler;
		}

		/// <summary>
		/// Starting a wait replaces any pending helper, so only the latest wait can be completed.
		/// </summary>
		public async Task<GameObject> WaitObjectReplication(string name)
		{
			_objectReplicationHelper = new TempObjectReplicationHelper();
			_objectReplicationHelper.Name = name;
			return await _objectReplicationHelper.Tcs.Task;
		}
		/// <summary>
		/// Completes with the spawned GameObject, then returns its T component.
		/// </summary>
		public async Task<T> WaitObjectReplication<T>() where T : Component
		{
			_objectReplicationHelper = new TempObjectReplicationHelper();
			_objectReplicationHelper.ComponentType = typeof(T);

			var go = await _objectReplicationHelper.Tcs.Task;

			return go.GetComponent<T>();
		}

		#region RPC_CLIENT

		private JRpcHelper _rpc_helper;

		public JRpcHelper RpcHelper
		{
			get
			{
				if (null == _rpc_helper)
				{
					_rpc_helper = new JRpcHelper();
				}
				return _rpc_helper;
			}
		}

		/// <summary>
		/// Both overloads forward to the lazily created JRpcHelper.
		/// </summary>
		public void RpcResponse(params object[] args)
		{
			RpcHelper.RpcResponse(args);
		}
		public void RpcResponse(Action<BinaryWriter> fun_write)
		{
			RpcHelper.RpcResponse(fun_write);
		}
		#endregion

		#region

		/// <summary>
		/// The name must match exactly, so a wait for "Bullet" ignores "Bullet(Clone)". The
		/// component test runs only when ComponentType is set. The helper is cleared before
		/// SetResult, so a continuation that starts a new wait is not wiped out.
		/// </summary>
		public virtual void OnReplicationSpawn(GameObject go)
		{
			if (null != _objectReplicationHelper)
			{
				if (go.name == _objectReplicationHelper.Name)
				{
					var helper = _objectReplicationHelper;
					_objectReplicationHelper = null;
					helper.Tcs.SetResult(go);
					return;
				}

				if (null != _objectReplicationHelper.ComponentType && null != go.GetComponent(_objectReplicationHelper.ComponentType))
				{
					var helper = _objectReplicationHelper;
					_objectReplicationHelper = null;
					helper.Tcs.SetResult(go);
				}
			}
		}

		/// <summary>
		/// A type of 0 reads a field and any other value reads a property. The value is captured at
		/// call time and sent in a variable-replication request.
		/// </summary>
		public virtual void RpcDirtyVariable(int variableReflectionType, string variableName)
		{
			object value = null;
			if (variableReflectionType == 0)
			{
				value = JReflection.GetFieldValue2(this, variableName, null);
			}
			else
			{
				value = JReflection.GetPropertyValue2(this, variableName, null);
			}

			RpcRequest(JRpcRequest.MakeVariableReplication(this, this, variableReflectionType, variableName, value));
		}
		public virtual void RpcDirtyField(string variableName)
		{
			RpcDirtyVariable(0, variableName);
		}
		public virtual void RpcDirtyProperty(string variableName)
		{
			RpcDirtyVariable(1, variableName);
		}


		/// <summary>
		/// Only logs the field name.
		/// </summary>
		public virtual void OnVariableReplication(string fieldName)
		{
			JLogger.Write("[OnVariableReplication]" + fieldName);
		}
		#endregion
	}
}
