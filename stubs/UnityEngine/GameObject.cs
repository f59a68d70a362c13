// Stand-in for UnityEngine's GameObject (the engine is not available here): a named node with a Transform and a list
// of components, kept in the scene's object list. Activation and component adding run the scripts' callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> s_sceneObjects = new List<GameObject>();

        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_dontDestroyOnLoad;
        internal bool m_isAsset;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, typeof(Transform)) { }

        public GameObject(string name, params Type[] components)
            : this(name, false, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform))
        {
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        /// <summary>Engine-side creation: an asset (prefab) object is kept out of the scene and gets no callbacks.</summary>
        internal GameObject(string name, bool isAsset, Type transformType)
        {
            this.name = name;
            m_isAsset = isAsset;
            m_transform = (Transform)Activator.CreateInstance(transformType, true);
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!isAsset) s_sceneObjects.Add(this);
        }

        internal static List<GameObject> SceneObjects() => new List<GameObject>(s_sceneObjects);
        internal static void RemoveFromScene(GameObject go) => s_sceneObjects.Remove(go);

        public Transform transform => m_transform;
        public GameObject gameObject => this;

        /// <summary>
        /// Any value is kept here, unlike Unity, which rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false, unlike Unity,
        /// which also logs an error.
        /// </summary>
        public bool CompareTag(string tag) => m_tag == tag;

        // ---- activation ----

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            SyncHierarchy();
        }

        /// <summary>Runs Awake/OnEnable/OnDisable for every script below this object whose active state changed.</summary>
        internal void SyncHierarchy()
        {
            foreach (var c in m_components.ToArray())
                c.SyncState();
            for (int i = 0; i < m_transform.m_children.Count; i++)
                m_transform.m_children[i].m_gameObject.SyncHierarchy();
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType);
                return null;
            }
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
                return componentType == typeof(RectTransform) ? Transform.MakeRect(this) : m_transform;
            // Only the first type named in each RequireComponent is added here, while Unity adds
            // each of the up to three types it can name.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);

            var component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            component.SyncState();
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_components)
                if (c is T t && c.IsAlive) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (type.IsInstanceOfType(c) && c.IsAlive) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components)
                if (c is T t && c.IsAlive) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                var c = GetComponent<T>();
                if (c != null) return c;
            }
            foreach (var child in m_transform.m_children.ToArray())
            {
                var c = child.m_gameObject.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                var c = GetComponent(type);
                if (c != null) return c;
            }
            foreach (var child in m_transform.m_children.ToArray())
            {
                var c = child.m_gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !m_activeSelf) return;
            list.AddRange(GetComponents<T>());
            foreach (var child in m_transform.m_children.ToArray())
                child.m_gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy) continue;
                var c = t.m_gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.m_gameObject.activeInHierarchy)
                    list.AddRange(t.m_gameObject.GetComponents<T>());
            return list.ToArray();
        }

        // ---- lookup ----

        /// <summary>Finds an active scene object by name, or by a path such as "Parent/Child".</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in s_sceneObjects)
            {
                if (!go.activeInHierarchy || go.m_destroyed) continue;
                if (slash < 0)
                {
                    if (go.name == name) return go;
                }
                else if (go.name == first && (!name.StartsWith("/") || go.m_transform.m_parent == null))
                {
                    var t = go.m_transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in s_sceneObjects)
                if (go.m_tag == tag && go.activeInHierarchy && !go.m_destroyed) return go;
            return null;
        }

        // ---- destruction ----

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            var all = new List<GameObject>();
            Collect(all);
            // the scripts still see a live object in OnDisable and OnDestroy; it reads as null afterwards
            foreach (var go in all) go.m_destroying = true;
            foreach (var go in all)
                foreach (var c in go.m_components.ToArray())
                    c.SyncState();
            foreach (var go in all)
                foreach (var c in go.m_components.ToArray())
                    c.NotifyDestroy();
            m_transform.DetachFromParent();
            foreach (var go in all)
            {
                go.m_destroyed = true;
                foreach (var c in go.m_components) c.m_destroyed = true;
                s_sceneObjects.Remove(go);
            }
        }

        void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (var child in m_transform.m_children)
                child.m_gameObject.Collect(list);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
