// Stand-in for UnityEngine's Object (the engine is not available here): the base of everything the engine owns. A
// destroyed object compares equal to null and converts to false, as in the engine.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_nextInstanceId;

        int m_instanceId = Interlocked.Decrement(ref s_nextInstanceId);
        string m_name = "";
        internal bool m_destroyed;
        internal bool m_destroying;

        public HideFlags hideFlags { get; set; }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value ?? ""; }
        }

        /// <summary>Shallow copy with a new instance id (Instantiate of a non-GameObject object).</summary>
        internal Object CloneShallow()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_instanceId = Interlocked.Decrement(ref s_nextInstanceId);
            return copy;
        }

        /// <summary>Whether the engine side of the object still exists (false once destroyed).</summary>
        internal virtual bool IsAlive => !m_destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.IsAlive;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && !IsAlive;
        }

        public override int GetHashCode() => m_instanceId;

        public override string ToString() => IsAlive ? $"{name} ({GetType().FullName})" : "null";

        // ---- creation ----

        public static Object Instantiate(Object original) => ObjectCloner.Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => ObjectCloner.Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => ObjectCloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ObjectCloner.Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => ObjectCloner.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        // ---- destruction ----

        /// <summary>Destroys the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        /// <summary>Engine-side destruction; GameObject and Component override it to run OnDisable/OnDestroy.</summary>
        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        // ---- queries ----

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in FindObjectsOfType(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = FindObjectsOfType(typeof(T));
            var result = new T[found.Length];
            for (int i = 0; i < found.Length; i++) result[i] = (T)found[i];
            return result;
        }

        /// <summary>Active scene objects of the type: GameObjects and components of active GameObjects ; inactive ones are left out, as in the engine.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in GameObject.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.m_components)
                {
                    if (type.IsInstanceOfType(c) && c.IsAlive) result.Add(c);
                }
            }
            return result.ToArray();
        }
    }
}
