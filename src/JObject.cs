/*
 * Base MonoBehaviour for engine objects that wraps transform access, holds an identity that lives
 * locally until network data is attached, and routes events, network sends and serialization to
 * engine-wide services. Each instance registers itself with JObjectManager in Awake and removes
 * itself in OnDestroy. Event subscriptions made through the Register methods can be tagged so they
 * are undone automatically when the component is disabled or destroyed. Once SetNetData attaches a
 * JNetData, Guid reads and writes go to that object instead of the local field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;
using Zensator.Network;

namespace Zensator
{
    [JSerializable]
    public class JObject : MonoBehaviour
    {
        /// <summary>
        /// Filled from JUtil.CreateUniqueId when the instance is constructed; Guid uses it only
        /// while _netdata_value is null, and it keeps its last value after net data is attached.
        /// </summary>
        [JSerializeField] protected long _guid = JUtil.CreateUniqueId();
        /// <summary>
        /// Each entry records the kind of event, the trigger that removes it, the event name and the
        /// handler. The list is created lazily on the first tracked registration and is null after
        /// destruction.
        /// </summary>
        protected List<(eEntityEventType, eEntityEventAutoRemove, string, Delegate)> _autoRemoveEventNames;
        /// <summary>
        /// Set at the very end of OnDestroy so that a second call returns at once instead of
        /// removing the object from the manager and unregistering events again.
        /// </summary>
        protected bool _destroyed;
        /// <summary>
        /// Null until SetNetData is called; while it is set, it owns the Guid.
        /// </summary>
        protected JNetData _netdata_value;
        /// <summary>
        /// Filled lazily from the runtime type name by LogTag; assigning null makes the next read
        /// recompute it.
        /// </summary>
        protected string _log_tag;

        public virtual JNetData NetData
        {
            get => _netdata_value;
            set => SetNetData(value);
        }

        public virtual string LogTag
        {
            get
            {
                if (_log_tag == null)
                    _log_tag = GetType().Name;
                return _log_tag;
            }
            set { _log_tag = value; }
        }

        /// <summary>
        /// Example: before net data exists, setting Guid to 5 writes _guid; after SetNetData(nd),
        /// Guid returns nd.Guid and setting it writes nd.Guid, while _guid stays 5.
        /// </summary>
        public virtual long Guid
        {
            get
            {
                if (_netdata_value == null)
                    return _guid;
                else
                    return _netdata_value.Guid;
            }

            set
            {
                if (_netdata_value != null)
                    _netdata_value.Guid = value;
                else
                    _guid = value;
            }
        }

        /// <summary>
        /// Alias of Guid, so a subclass that overrides Guid changes this value too.
        /// </summary>
        public virtual long EntityGuid
        {
            get => Guid;
            set { Guid = value; }
        }

        public virtual string Name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public virtual int Layer
        {
            get { return gameObject.layer; }
            set { gameObject.layer = value; }
        }

        public virtual bool IsEntity => false;
        public virtual JEntity LegacyEntity { get; set; }

        public virtual Transform ParentTransform => transform.parent;

        public virtual Vector3 LocalPosition
        {
            get => transform.localPosition;
            set => transform.localPosition = value;
        }

        public virtual Vector3 Position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public virtual Vector3 CenterPosition
        {
            get => Position;
            set => Position = value;
        }

        /// <summary>
        /// The setter replaces the whole local rotation with a yaw-only one, so pitch and roll are
        /// lost; local euler (30, 45, 0) set to 90 becomes (0, 90, 0).
        /// </summary>
        public virtual float LocalRotationY
        {
            get => LocalRotation.eulerAngles.y;
            set => LocalRotation = Quaternion.Euler(0, value, 0);
        }

        public virtual Quaternion LocalRotation
        {
            get => transform.localRotation;
            set => transform.localRotation = value;
        }

        /// <summary>
        /// Like LocalRotationY but in world space: writing a value discards any world pitch and
        /// roll.
        /// </summary>
        public virtual float RotationY
        {
            get => Rotation.eulerAngles.y;
            set => Rotation = Quaternion.Euler(0, value, 0);
        }

        public virtual Quaternion Rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        /// <summary>
        /// The setter uses LookRotation with the default world up, so roll is reset and only the
        /// facing is kept.
        /// </summary>
        public virtual Vector3 ForwardDirection
        {
            get => transform.forward;
            set => transform.rotation = Quaternion.LookRotation(value);
        }

        public virtual Vector3 LocalForwardDirection
        {
            // Forward is expressed in the parent's space through the local rotation, matching
            // what the setter writes.
            get => transform.localRotation * Vector3.forward;
            set => transform.localRotation = Quaternion.LookRotation(value);
        }

        public virtual Vector3 RightDirection => transform.right;

        public virtual Vector3 UpDirection => transform.up;

        /// <summary>
        /// Every manager accessor below goes through the JEngineRoot.Instance singleton on each
        /// call; nothing is cached here.
        /// </summary>
        public virtual JEngineRoot EngineRoot => JEngineRoot.Instance;
        public virtual JSceneManager SceneManager => EngineRoot.SceneManager;
        public virtual JUserManager UserManager => EngineRoot.UserManager;
        public virtual JSoundManager SoundManager => EngineRoot.SoundManager;

        /// <summary>
        /// Resolved through AppInstance, so on the server it depends on OwnerUser being set.
        /// </summary>
        public virtual JScene ActiveScene
        {
            get { return AppInstance.ActiveScene; }
            set { AppInstance.ActiveScene = value; }
        }

        /// <summary>
        /// The getter yields null when there is no active scene; the setter requires one.
        /// </summary>
        public virtual JAppMode AppMode
        {
            get { return ActiveScene?.AppMode; }
            set { ActiveScene.AppMode = value; }
        }

        public virtual JUser OwnerUser { get; set; }

        /// <summary>
        /// Clients share the single ClientInstance; on the server each object reaches its app
        /// instance through OwnerUser, so OwnerUser must be assigned before AppInstance,
        /// ActiveScene or AppMode are used there. The setter always writes through OwnerUser, even
        /// on a client.
        /// </summary>
        public virtual JAppInstance AppInstance
        {
            get
            {
                if (!JEngineBase.IsNetServer)
                    return JAppInstance.ClientInstance;
                else
                    return OwnerUser.AppInstance;
            }
            set { OwnerUser.AppInstance = value; }
        }

        /// <summary>
        /// Subclasses that override Awake must call the base version or the object never reaches
        /// JObjectManager.
        /// </summary>
        public virtual void Awake()
        {
            JObjectManager.Add(this);
        }

        /// <summary>
        /// Only Disable-tagged subscriptions are removed, and their entries are dropped from the
        /// list, so re-enabling does not restore them; they must be registered again.
        /// Destroy-tagged ones survive disable and enable cycles.
        /// </summary>
        public virtual void OnDisable()
        {
            UnregisterAutoEvents(eEntityEventAutoRemove.Disable);
        }

        /// <summary>
        /// When an active component is destroyed, Unity calls OnDisable first, so Disable-tagged
        /// entries are already gone here and this pass handles the Destroy-tagged ones before the
        /// list is released.
        /// </summary>
        public virtual void OnDestroy()
        {
            if (_destroyed)
                return;
            JObjectManager.Remove(this);
            UnregisterAutoEvents(eEntityEventAutoRemove.Destroy);
            _autoRemoveEventNames = null;
            _destroyed = true;
        }

        /// <summary>
        /// Destroys only this component, not its GameObject; Unity performs the destruction at the
        /// end of the frame, and OnDestroy then does the cleanup.
        /// </summary>
        public virtual void Destroy()
        {
            UnityEngine.Object.Destroy(this);
        }

        /// <summary>
        /// Both directions go through JFastSerialization; deserialization passes the runtime type
        /// so fields declared on subclasses are filled into this existing instance.
        /// </summary>
        public virtual void FastSerialize(BinaryWriter writer)
        {
            JFastSerialization.Serialize(writer, this);
        }

        public virtual void FastDeserialize(BinaryReader reader)
        {
            JFastSerialization.Deserialize(reader, GetType(), this);
        }

        /// <summary>
        /// Whole-object file save and load, delegated to JFastSerialization with this instance as
        /// the source or target.
        /// </summary>
        public async Task SaveToFileAsync(string fullpath)
        {
            await JFastSerialization.SaveToFileAsync(fullpath, this);
        }

        public async Task LoadFromFileAsync(string fullpath)
        {
            await JFastSerialization.LoadFromFileAsync(fullpath, this);
        }

        /// <summary>
        /// Round-trips src through an in-memory stream. The position is rewound to 0 so the reader
        /// starts at the first byte written. The result is cast with 'as', so anything other than a
        /// GameObject comes back as null. The stream is disposed only after Deserialize has
        /// returned.
        /// </summary>
        public static GameObject Clone(GameObject src)
        {
            using (var stream = new MemoryStream())
            {
                var type = src.GetType();
                JFastSerialization.Serialize(new BinaryWriter(stream), src);
                stream.Position = 0;
                return JFastSerialization.Deserialize(new BinaryReader(stream), type) as GameObject;
            }
        }

        /// <summary>
        /// Assigning transform.parent keeps the world position, rotation and scale, changing the
        /// local values to match; the same holds for the overloads below.
        /// </summary>
        public virtual void SetParent(Transform parent)
        {
            transform.parent = parent;
        }

        public virtual void SetParent(MonoBehaviour parent)
        {
            transform.parent = parent.transform;
        }

        public virtual void SetParent(GameObject go)
        {
            transform.parent = go.transform;
        }

        /// <summary>
        /// The scale flag is passed to JUtil.ResetTransform unchanged.
        /// </summary>
        public virtual void ResetTransform(bool scale = true)
        {
            JUtil.ResetTransform(transform, scale);
        }

        /// <summary>
        /// The direction is moved into local space, ignoring scale, and Atan2(x, z) yields a signed
        /// yaw in degrees in (-180, 180] with the height ignored. Example: transform.right becomes
        /// local (1, 0, 0), which gives 90; straight behind gives 180; a zero vector gives 0.
        /// </summary>
        public float GetAngleFromForward(Vector3 worldDirection)
        {
            var v = transform.InverseTransformDirection(worldDirection);
            return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Same formula as GetAngleFromForward, but the direction is assumed to be local already;
        /// local (-1, 0, 0) gives -90.
        /// </summary>
        public float GetAngleFromLocalForward(Vector3 localDirection)
        {
            return Mathf.Atan2(localDirection.x, localDirection.z) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Looks up the method by name through JReflection on each call and forwards the arguments
        /// as given.
        /// </summary>
        public object InvokeMethod(string methodName, params object[] argus)
        {
            return JReflection.InvokeMethod(this, methodName, argus);
        }

        public System.Reflection.MethodInfo FindMethod(string methodName)
        {
            return JReflection.FindMethod(GetType(), methodName);
        }

        public bool HasMethod(string methodName)
        {
            return JReflection.HasMethod(GetType(), methodName);
        }

        /// <summary>
        /// At this level the component guid is ignored and the call goes to this object; an
        /// override can use the guid to pick another target.
        /// </summary>
        public virtual object InvokeMethod(long component_guid, string methodName, params object[] argus)
        {
            return InvokeMethod(methodName, argus);
        }

        /// <summary>
        /// The coroutine runs on this MonoBehaviour, so it stops if the object is destroyed or its
        /// GameObject is deactivated, and the callback then never runs. WaitForSeconds uses scaled
        /// time, so a time scale of 0 holds it.
        /// </summary>
        public void DelayRun(float delay, Action callback)
        {
            this.StartCoroutine(coroutine_delay(delay, callback));
        }

        private IEnumerator coroutine_delay(float delay, Action callback)
        {
            yield return new WaitForSeconds(delay);
            callback();
        }

        /// <summary>
        /// Entries store the exact handler so that UnregisterAutoEvents can pass the same delegate
        /// back. Registering the same handler twice adds two entries, and each is unregistered
        /// once.
        /// </summary>
        public void RegisterEntityEvent(string eventName, Delegate handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            // With None, the event is not recorded in the list, and the handler stays registered
            // until someone unregisters it explicitly. Other tags are tracked for automatic removal.
            if (autoRemove != eEntityEventAutoRemove.None)
            {
                if (_autoRemoveEventNames == null)
                    _autoRemoveEventNames = new List<(eEntityEventType, eEntityEventAutoRemove, string, Delegate)>();
                _autoRemoveEventNames.Add((eEntityEventType.Entity, autoRemove, eventName, handler));
            }

            // LegacyEntity is read here and read again by UnregisterAutoEvents, so if it changes
            // in between, the removal targets the new entity rather than the one registered on.
            JEventHandler.RegisterEvent(LegacyEntity, eventName, handler);
        }

        /// <summary>
        /// Global events have no target object; the entry is tagged Global so removal uses the
        /// target-less unregister.
        /// </summary>
        public void RegisterGlobalEvent(string eventName, Delegate handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            if (autoRemove != eEntityEventAutoRemove.None)
            {
                if (_autoRemoveEventNames == null)
                    _autoRemoveEventNames = new List<(eEntityEventType, eEntityEventAutoRemove, string, Delegate)>();
                _autoRemoveEventNames.Add((eEntityEventType.Global, autoRemove, eventName, handler));
            }

            JEventHandler.RegisterEvent(eventName, handler);
        }

        /// <summary>
        /// Bound to this component's GameObject, so other components on the same GameObject share
        /// the event channel.
        /// </summary>
        public void RegisterGameObjectEvent(string eventName, Delegate handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            if (autoRemove != eEntityEventAutoRemove.None)
            {
                if (_autoRemoveEventNames == null)
                    _autoRemoveEventNames = new List<(eEntityEventType, eEntityEventAutoRemove, string, Delegate)>();
                _autoRemoveEventNames.Add((eEntityEventType.GameObject, autoRemove, eventName, handler));
            }

            JEventHandler.RegisterEvent(gameObject, eventName, handler);
        }

        /// <summary>
        /// The typed overloads from here on exist only so callers can pass Action lambdas or method
        /// groups of each arity without a cast; every overload ends at the Delegate version with
        /// the same autoRemove tag.
        /// </summary>
        public void RegisterEntityEvent(string eventName, Action handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent(string eventName, Action handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent(string eventName, Action handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T>(string eventName, Action<T> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T>(string eventName, Action<T> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent<T>(string eventName, Action<T> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T, U>(string eventName, Action<T, U> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T, U>(string eventName, Action<T, U> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent<T, U>(string eventName, Action<T, U> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T, U, V>(string eventName, Action<T, U, V> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T, U, V>(string eventName, Action<T, U, V> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent<T, U, V>(string eventName, Action<T, U, V> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T, U, V, W>(string eventName, Action<T, U, V, W> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T, U, V, W>(string eventName, Action<T, U, V, W> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent<T, U, V, W>(string eventName, Action<T, U, V, W> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T1, T2, T3, T4, T5>(string eventName, Action<T1, T2, T3, T4, T5> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T1, T2, T3, T4, T5>(string eventName, Action<T1, T2, T3, T4, T5> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent<T1, T2, T3, T4, T5>(string eventName, Action<T1, T2, T3, T4, T5> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T1, T2, T3, T4, T5, T6>(string eventName, Action<T1, T2, T3, T4, T5, T6> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T1, T2, T3, T4, T5, T6>(string eventName, Action<T1, T2, T3, T4, T5, T6> handler,
            eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGameObjectEvent<T1, T2, T3, T4, T5, T6>(string eventName,
            Action<T1, T2, T3, T4, T5, T6> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGameObjectEvent(eventName, (Delegate)handler, autoRemove);
        }

        /// <summary>
        /// Two passes are needed: the ForEach unregisters the matching entries, and RemoveAll drops
        /// them afterwards, since removing inside ForEach would alter the list while it is being
        /// enumerated. Example: entries [Disable A, Destroy B] with removeEvent Disable unregister
        /// A and leave [Destroy B].
        /// </summary>
        public void UnregisterAutoEvents(eEntityEventAutoRemove removeEvent)
        {
            if (_autoRemoveEventNames != null)
            {
                // The entry's event type picks the unregister overload that matches the one used
                // when registering.
                _autoRemoveEventNames.ForEach(ev =>
                {
                    if (ev.Item2 != removeEvent)
                        return;
                    switch (ev.Item1)
                    {
                        case eEntityEventType.Global:
                            JEventHandler.UnregisterEvent(ev.Item3, ev.Item4);
                            break;
                        case eEntityEventType.Entity:
                            JEventHandler.UnregisterEvent(LegacyEntity, ev.Item3, ev.Item4);
                            break;
                        case eEntityEventType.GameObject:
                            JEventHandler.UnregisterEvent(gameObject, ev.Item3, ev.Item4);
                            break;
                    }
                });
                _autoRemoveEventNames.RemoveAll(ev => { return ev.Item2 == removeEvent; });
            }
        }

        /// <summary>
        /// Yields null when there is no OwnerUser; the setter is ignored in that case.
        /// </summary>
        public virtual JNetPeer NetPeer
        {
            get => OwnerUser?.NetPeer;
            set
            {
                if (OwnerUser != null)
                    OwnerUser.NetPeer = value;
            }
        }

        /// <summary>
        /// The shorter overloads fill in this object as sender, the Server as target and no
        /// multicast, then forward to the four-argument version, which hands off to
        /// JEngineRoot.Instance.
        /// </summary>
        public virtual JNetSendResult NetSendMessage(JNetMessage message)
        {
            return NetSendMessage(this, eNetPeerType.Server, eNetMulticastType.None, message);
        }

        public virtual JNetSendResult NetSendMessage(eNetPeerType targetPeer, JNetMessage message)
        {
            return NetSendMessage(this, targetPeer, eNetMulticastType.None, message);
        }

        public virtual JNetSendResult NetSendMessage(eNetPeerType targetPeer, eNetMulticastType multicastType,
            JNetMessage message)
        {
            return NetSendMessage(this, targetPeer, multicastType, message);
        }

        public virtual JNetSendResult NetSendMessage(JObject sender, eNetPeerType targetPeer,
            eNetMulticastType multicastType, JNetMessage message)
        {
            return JEngineRoot.Instance.NetSendMessage(sender, targetPeer, multicastType, message);
        }

        /// <summary>
        /// The base implementation does nothing, so calls to this and the other handler
        /// registration methods take effect only through an override.
        /// </summary>
        public virtual void RegisterMessageHandler(int id, Action<JNetPeer, BinaryReader> handler,
            bool overwrite = true)
        {
        }

        public virtual void RegisterMessageHandler(eNetPeerType peerType, int id, Action<JNetPeer, BinaryReader> handler,
            bool overwrite = true)
        {
        }

        public virtual void RegisterSimpleMessageHandler(string id, Action<JNetPeer, BinaryReader> handler,
            bool overwrite = true)
        {
        }

        public virtual void RegisterSimpleMessageHandler(eNetPeerType peerType, string id,
            Action<JNetPeer, BinaryReader> handler, bool overwrite = true)
        {
        }

        /// <summary>
        /// Pausing and resuming do nothing at this level; subclasses that own a dispatcher override
        /// them.
        /// </summary>
        public virtual void PauseNetMessageDispatcher()
        {
        }

        public virtual void ResumeNetMessageDispatcher()
        {
        }

        /// <summary>
        /// When nothing is held yet, the value is stored and OnNetDataInit then OnNetDataChanged
        /// run, without telling JObjectManager; this branch is taken even when the value is null.
        /// Replacing the data with a different non-null object first calls JObjectManager.ResetGuid
        /// with the new guid, then fires only OnNetDataChanged. Replacing it with null fires only
        /// OnNetDataChanged, and Guid falls back to _guid. Passing the same reference does nothing.
        /// </summary>
        public virtual void SetNetData(JNetData netdata)
        {
            if (_netdata_value == null)
            {
                _netdata_value = netdata;
                OnNetDataInit();
                OnNetDataChanged();
            }
            else if (_netdata_value != netdata)
            {
                if (netdata != null)
                    JObjectManager.ResetGuid(this, netdata.Guid);
                _netdata_value = netdata;
                OnNetDataChanged();
            }
        }

        /// <summary>
        /// Called only from the first-assignment branch of SetNetData, always before
        /// OnNetDataChanged.
        /// </summary>
        public virtual void OnNetDataInit()
        {
        }

        public virtual void OnNetDataChanged()
        {
        }

        /// <summary>
        /// A one-shot TaskCompletionSource is completed by a simple message handler registered on
        /// the peer for messageId. There is no timeout, so the await lasts until that message
        /// arrives. The WaitForMainThread step makes the caller resume on Unity's main thread,
        /// where Unity objects may be used, before the reader is returned.
        /// </summary>
        public async Task<BinaryReader> WaitNetResponse(JNetPeer netPeer, string messageId)
        {
            var tcs = new TaskCompletionSource<BinaryReader>();
            netPeer.RegisterSimpleMessageHandler(messageId, (peer, reader) => { tcs.SetResult(reader); });
            var result = await tcs.Task.ConfigureAwait(true);
            await new WaitForMainThread();
            return result;
        }
    }
}
