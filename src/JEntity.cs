/*
 * Turns a GameObject into a networked entity that acts as the root for the JEntityComponent
 * instances attached to the same GameObject. Components are found with GetComponents and kept in
 * two lazily created caches, one keyed by component guid and one keyed by the requested Type.
 * Network data notifications and guid-addressed method calls are routed from the entity to its
 * components through these lookups. The owner user is held on EngineRoot when
 * JEngineBase.IsNetClient is set, and in a local field otherwise.
 */
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Zensator
{
	public class JEntity : JRpcObject
	{
		protected JUser _ownerUser;
		/// <summary>
		/// Keyed by each component's Guid and filled on demand by EntityComponents and
		/// GetEntityComponent(long).
		/// </summary>
		protected IDictionary<long, JEntityComponent> _cache_components;
		/// <summary>
		/// Keyed by the Type a caller asked for, not the component's concrete type, so a base-type
		/// query caches whichever matching component the scan found first.
		/// </summary>
		protected IDictionary<Type, JEntityComponent> _cache_type_components;
		protected JEntityTransform _entityTransform;
		/// <summary>
		/// Uses activeSelf, so an entity whose parent is inactive still reports true.
		/// </summary>
		public virtual bool IsActive => gameObject.activeSelf;
		public virtual bool IsLocalPlayer { get; set; }

        /// <summary>
        /// An entity is its own legacy entity; assignments are ignored.
        /// </summary>
        public override JEntity LegacyEntity { get => this; set { } }
		public override bool IsEntity => true;

		[JSerializeField]
		public eSerializeCreateMethod SerializeCreateMethod { get; set; }

        [JSerializeField] public string AssetName { get; set; } = "";

		protected IDictionary<long, JEntityComponent> CacheComponents
		{
			get
			{
				if (null == _cache_components) _cache_components = new Dictionary<long, JEntityComponent>();
				return _cache_components;
			}
		}
		protected IDictionary<Type, JEntityComponent> CacheTypeComponents
		{
			get
			{
				if (null == _cache_type_components) _cache_type_components = new Dictionary<Type, JEntityComponent>();
				return _cache_type_components;
			}
		}
		public JEntityTransform EntityTransform
		{
			get
			{
				if (null == _entityTransform)
				{
					_entityTransform = gameObject.GetOrAddComponent<JEntityTransform>();
				}
				return _entityTransform;
			}
		}
		/// <summary>
		/// Each read rescans the GameObject and adds only guids not yet cached, so an existing
		/// entry keeps the first instance seen for that guid.
		/// </summary>
		protected IDictionary<long, JEntityComponent> EntityComponents
		{
			get
			{
				var ac = gameObject.GetComponents<JEntityComponent>();
				foreach (var c in ac)
				{
					if (!CacheComponents.ContainsKey(c.Guid))
					{
						CacheComponents[c.Guid] = c;
					}
				}
				return CacheComponents;
			}
		}

		/// <summary>
		/// On a net client both get and set go to EngineRoot.OwnerUser, and _ownerUser is neither
		/// read nor written.
		/// </summary>
		public override JUser OwnerUser
		{
			get
			{
				if (JEngineBase.IsNetClient)
				{
					return EngineRoot.OwnerUser;
				}

				return _ownerUser;
			}
			set
			{
				if (JEngineBase.IsNetClient)
				{
					EngineRoot.OwnerUser = value;
					return;
				}

				_ownerUser = value;
			}
		}

		public static T NewEntity<T>(GameObject gameObject) where T : JEntity
		{
			return gameObject.AddComponent<T>();
		}
		/// <summary>
		/// The new GameObject is named after the type, so NewEntity&lt;JEntity&gt;() creates an
		/// object named "JEntity".
		/// </summary>
		public static T NewEntity<T>() where T : JEntity
		{
			var e = new GameObject(typeof(T).Name);
			return NewEntity<T>(e);
		}
		/// <summary>
		/// Creates only when obj is null; an existing obj is returned unchanged and parent is then
		/// ignored.
		/// </summary>
		public static T NewDefaultEntity<T>(ref T obj, JObject parent) where T : JEntity
		{
			if (null == obj)
			{
				obj = NewEntity<T>();
				if (parent != null)
				{
					obj.transform.parent = parent.transform;
				}
			}
			return obj;
		}

		/// <summary>
		/// Draws a fresh id from JUtil.CreateUniqueId and lets JObjectManager.ResetGuid apply it
		/// without force.
		/// </summary>
		public virtual void NewGuid()
		{
			JObjectManager.ResetGuid(this, JUtil.CreateUniqueId());
		}
		public void ResetGuid(long new_guid, bool force = false)
		{
			JObjectManager.ResetGuid(this, new_guid, force);
		}

		/// <summary>
		/// The _destroyed flag makes repeat calls no-ops; the guid is removed from JObjectManager
		/// before Unity's deferred destroy of the whole GameObject.
		/// </summary>
		public override void Destroy()
		{
			if (_destroyed)
			{
				return;
			}
			JObjectManager.Remove(_guid);
			Destroy(gameObject);
			_destroyed = true;
		}
		/// <summary>
		/// Unlike Destroy, this does not call JObjectManager.Remove and destroys the GameObject at
		/// once.
		/// </summary>
		public void DestroyImmediate()
		{
			if (_destroyed)
			{
				return;
			}
			DestroyImmediate(gameObject);
			_destroyed = true;
		}

		/// <summary>
		/// Base handling runs first, then every component found by a fresh EntityComponents scan.
		/// </summary>
		public override void OnNetDataInit()
		{
			base.OnNetDataInit();

			EntityComponents.Values.ForEach(ec => ec.OnNetDataInit());
		}
		public override void OnNetDataChanged()
		{
			base.OnNetDataChanged();

			EntityComponents.Values.ForEach(ec => ec.OnNetDataChanged());
		}

		public virtual void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		/// <summary>
		/// A component_guid of 0 addresses the entity itself; an unknown guid returns null instead
		/// of invoking anything.
		/// </summary>
		public override object InvokeMethod(long component_guid, string methodName, params object[] argus)
		{
			if (component_guid == 0) return InvokeMethod(methodName, argus);

			var comp = GetEntityComponent(component_guid);
			if (null == comp) return null;
			return comp.InvokeMethod(methodName, argus);
		}
		/// <summary>
		/// Only successful lookups are cached, so a guid that is not found triggers a full scan on
		/// every call.
		/// </summary>
		public virtual JEntityComponent GetEntityComponent(long guid)
		{
			if (CacheComponents.ContainsKey(guid)) return CacheComponents[guid];

			JEntityComponent c = GetComponents<JEntityComponent>().FirstOrDefault(ac => ac.Guid == guid);
			if (c != null) CacheComponents[guid] = c;
			return c;
		}
		public virtual JEntityComponent GetEntityComponent(Type type)
		{
			if (CacheTypeComponents.ContainsKey(type))  return CacheTypeComponents[type];

			// Matching is delegated to JUtil.IsSameType, and the result is cached under the
			// requested type.
			JEntityComponent c = GetComponents<JEntityComponent>().FirstOrDefault(ac => JUtil.IsSameType(type, ac.GetType()));
			if (c != null) CacheTypeComponents[type] = c;
			return c;
		}
		public virtual T GetEntityComponent<T>() where T : JEntityComponent
		{
			return GetEntityComponent(typeof(T)) as T;
		}
		/// <summary>
		/// The newly added component is not put in either cache here; the next lookup finds it by
		/// scan. LegacyEntity is set right away so the component need not search for its entity.
		/// </summary>
		public virtual JEntityComponent GetOrAddEntityComponent(Type type)
		{
			JEntityComponent c = GetEntityComponent(type);
			if (null == c)
			{
				c = gameObject.AddComponent(type) as JEntityComponent;
				c.LegacyEntity = this;
			}
			return c;
		}
		public virtual T GetOrAddEntityComponent<T>() where T : JEntityComponent
		{
			return GetOrAddEntityComponent(typeof(T)) as T;
		}
	}
}
