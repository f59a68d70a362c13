/*
 * Lives beside a JEntity on the same GameObject, which RequireComponent makes Unity add, and
 * forwards guid, network role, peer, owner, transform and component lookups to that entity. The
 * entity reference is found lazily with GetComponent unless already assigned, as
 * JEntity.GetOrAddEntityComponent does.
 */
using Zensator.Network;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Zensator
{
	[RequireComponent(typeof(JEntity))]
	public class JEntityComponent : JRpcObject
	{
		/// <summary>
		/// Cached after the first lookup, so later reads skip GetComponent.
		/// </summary>
		public override JEntity LegacyEntity
		{
			get
			{
				if (null == _entity)
				{
					_entity = gameObject.GetComponent<JEntity>();
				}
				return _entity;
			}
			set
			{
				_entity = value;
			}
		}
        /// <summary>
        /// Writing EntityGuid changes the entity's own Guid, which every component on it shares.
        /// </summary>
        public override long EntityGuid { get => LegacyEntity.Guid; set => LegacyEntity.Guid = value; }
        public override eNetRole NetRole { get { return LegacyEntity.NetRole; } set { LegacyEntity.NetRole = value; } }
		public override JNetPeer NetPeer { get => LegacyEntity.NetPeer; set => LegacyEntity.NetPeer = value; }
		public override JUser OwnerUser { get => LegacyEntity.OwnerUser; set => LegacyEntity.OwnerUser = value; }
		public JEntityTransform EntityTransform => LegacyEntity.EntityTransform;
		protected JEntity _entity;


		/// <summary>
		/// Removes only this component; the entity and GameObject remain.
		/// </summary>
		public override void Destroy()
		{
			Destroy(this);
		}

		public virtual JEntityComponent GetEntityComponent(long guid)
		{
			return LegacyEntity.GetEntityComponent(guid);
		}
		public virtual JEntityComponent GetEntityComponent(Type type)
		{
			return LegacyEntity.GetEntityComponent(type);
		}
		public virtual T GetEntityComponent<T>() where T : JEntityComponent
		{
			return LegacyEntity.GetEntityComponent<T>();
		}
		public virtual JEntityComponent GetOrAddEntityComponent(Type type)
		{
			return LegacyEntity.GetOrAddEntityComponent(type);
		}
		public virtual T GetOrAddEntityComponent<T>() where T : JEntityComponent
		{
			return LegacyEntity.GetOrAddEntityComponent<T>();
		}
	}
}
