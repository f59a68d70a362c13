using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Lazily created, process-wide instance of T (thread-safe). For a component type the
    /// instance lives on a GameObject of its own that survives scene loads, and a new one is made
    /// if that object has been destroyed.
    /// </summary>
    public class JSingleton<T> where T : class, new()
    {
        private static readonly object _sync = new object();
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (isMissing(_instance))
                {
                    lock (_sync)
                    {
                        if (isMissing(_instance))
                        {
                            _instance = create();
                        }
                    }
                }
                return _instance;
            }
        }

        private static bool isMissing(T instance)
        {
            return null == instance || (instance is Object unityObject && unityObject == null);
        }

        private static T create()
        {
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                var go = new GameObject(typeof(T).Name);
                Object.DontDestroyOnLoad(go);
                return go.AddComponent(typeof(T)) as T;
            }
            return new T();
        }
    }
}
