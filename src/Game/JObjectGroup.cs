/*
 * Stores objects of type T keyed by their Guid in a dictionary. Add, Remove and Find all go
 * through Contains, so each Guid maps to at most one item. Clone copies the group by serializing
 * it to memory and reading it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Zensator.Game
{
    public class JObjectGroup<T> : ICloneable, IObjectGroup<T> where T : JObject
    {
        public string LogTag = $"[{typeof(T).Name}Group]";

        protected IDictionary<long, T> _container = new Dictionary<long, T>();
        public virtual IDictionary<long, T> Container => _container;
        public virtual int Count => _container.Count;

        /// <summary>
        /// Returns whatever JNewSerialization.Deserialize produces, not this instance. The stream
        /// is rewound to 0 between writing and reading, since the reader would otherwise start at
        /// the end.
        /// </summary>
        public object Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JNewSerialization.Serialize(new BinaryWriter(stream), this);
                stream.Position = 0;
                return JNewSerialization.Deserialize(new BinaryReader(stream));
            }
        }

        /// <summary>
        /// A duplicate Guid returns false and keeps the item already stored.
        /// </summary>
        public virtual bool Add(T item)
        {
            if (Contains(item.Guid))
                return false;

            _container[item.Guid] = item;
            return true;
        }

        public virtual bool Remove(long guid)
        {
            // An absent Guid returns false and leaves the container unchanged.
            if (Find(guid) != null)
            {
                _container.Remove(guid);
                return true;
            }
            return false;
        }

        public virtual bool Remove(T item)
        {
            return Remove(item.Guid);
        }

        public virtual void Clear()
        {
            _container.Clear();
        }

        public virtual IEnumerable<T> ToEnumerable()
        {
            // Returns the container's Values collection itself, not a copy.
            return _container.Values;
        }

        public virtual T Find(long guid)
        {
            if (Contains(guid))
                return _container[guid];
            return null;
        }

        public virtual bool Contains(long guid)
        {
            return _container.ContainsKey(guid);
        }
    }
}
