/*
 * Memoizes Unity component lookups per GameObject and adds small helpers for child traversal,
 * get-or-add, destroyed-object checks and dropdown text. Each cached lookup follows the same path:
 * find or create the GameObject's per-type map in one of five static dictionaries, return a stored
 * hit, otherwise run the real Unity query and store the result. Entries are never refreshed, so a
 * component added or removed after it was stored is not reflected, except where a null result was
 * left uncached. Stale entries are dropped only when a new GameObject is added to a map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//! @class
//! @brief GameObject的扩展方法
//! @details 提供对GameObject的缓存组件查询和操作功能

namespace Zensator
{
    public static class JGameObjectExtensions
    {
        /// <summary>
        /// Each map is keyed first by GameObject, then by the requested type; every lookup style
        /// has its own map so a GetComponent result and a GetComponentInParent result for the same
        /// type never overwrite each other.
        /// </summary>
        private static Dictionary<GameObject, Dictionary<System.Type, object>> s_GameObjectComponentMap = new Dictionary<GameObject, Dictionary<System.Type, object>>();
        private static Dictionary<GameObject, Dictionary<System.Type, object>> s_GameObjectParentComponentMap = new Dictionary<GameObject, Dictionary<System.Type, object>>();
        private static Dictionary<GameObject, Dictionary<System.Type, object>> s_GameObjectInactiveParentComponentMap = new Dictionary<GameObject, Dictionary<System.Type, object>>();
        private static Dictionary<GameObject, Dictionary<System.Type, object[]>> s_GameObjectComponentsMap = new Dictionary<GameObject, Dictionary<System.Type, object[]>>();
        private static Dictionary<GameObject, Dictionary<System.Type, object[]>> s_GameObjectParentComponentsMap = new Dictionary<GameObject, Dictionary<System.Type, object[]>>();

        /// <summary>
        /// Uses Unity's overloaded equality, under which a destroyed GameObject compares equal to
        /// null even though the dictionary still holds the reference, so those entries are found
        /// and removed.
        /// </summary>
        private static void RemoveDestroyedKeys<TValue>(Dictionary<GameObject, TValue> map)
        {
            // Keys are gathered first because removing from a Dictionary while enumerating its
            // Keys throws.
            var destroyed = new List<GameObject>();
            foreach (var key in map.Keys)
            {
                if (key == null)
                {
                    destroyed.Add(key);
                }
            }
            foreach (var key in destroyed)
            {
                map.Remove(key);
            }
        }

        //! @method
        //! @param this
        //! @brief 获取缓存的组件
        //! @details 从缓存中查找或创建并缓存组件实例
        //! @return (T) - 找到的组件实例
        public static T GetCachedComponent<T>(this GameObject gameObject) where T : class
        {
            Dictionary<System.Type, object> componentMap;

            // A hit on both the GameObject and the type returns the stored component without
            // calling into Unity.
            if (s_GameObjectComponentMap.TryGetValue(gameObject, out componentMap))
            {
                object cachedComponent;
                if (componentMap.TryGetValue(typeof(T), out cachedComponent))
                {
                    return (T)cachedComponent;
                }
            }
            else
            {
                // The first lookup for a GameObject creates its map and is also the only moment
                // this map is pruned of destroyed keys.
                componentMap = new Dictionary<System.Type, object>();
                RemoveDestroyedKeys(s_GameObjectComponentMap);
                s_GameObjectComponentMap.Add(gameObject, componentMap);
            }

            var component = gameObject.GetComponent<T>();
            // A null result is not stored, so a component missing now is queried again on the next
            // call and can still be found later.
            if (component != null)
            {
                componentMap.Add(typeof(T), component);
            }

            return component;
        }

        //! @method
        //! @param this
        //! @brief 获取父级缓存的组件
        //! @details 从缓存中查找或创建并缓存父级组件实例
        //! @return (T) - 找到的父级组件实例
        public static T GetCachedParentComponent<T>(this GameObject gameObject) where T : class
        {
            Dictionary<System.Type, object> componentMap;

            if (s_GameObjectParentComponentMap.TryGetValue(gameObject, out componentMap))
            {
                object cachedComponent;
                if (componentMap.TryGetValue(typeof(T), out cachedComponent))
                {
                    return (T)cachedComponent;
                }
            }
            else
            {
                componentMap = new Dictionary<System.Type, object>();
                RemoveDestroyedKeys(s_GameObjectParentComponentMap);
                s_GameObjectParentComponentMap.Add(gameObject, componentMap);
            }

            // Searches the object itself and then its ancestors, keeping a separate cache from
            // GetCachedComponent.
            var component = gameObject.GetComponentInParent<T>();
            if (component != null)
            {
                componentMap.Add(typeof(T), component);
            }

            return component;
        }

        //! @method
        //! @param this
        //! @brief 获取所有缓存的组件数组
        //! @details 从缓存中查找或创建并缓存组件数组
        //! @return T[] - 找到的组件数组
        public static T[] GetCachedComponents<T>(this GameObject gameObject) where T : class
        {
            Dictionary<System.Type, object[]> componentMap;
            T[] components;

            if (s_GameObjectComponentsMap.TryGetValue(gameObject, out componentMap))
            {
                object[] cachedComponents;
                if (componentMap.TryGetValue(typeof(T), out cachedComponents))
                {
                    // The as cast succeeds because the stored array was created as a T[] by
                    // GetComponents<T>.
                    return cachedComponents as T[];
                }
            }
            else
            {
                componentMap = new Dictionary<System.Type, object[]>();
                RemoveDestroyedKeys(s_GameObjectComponentsMap);
                s_GameObjectComponentsMap.Add(gameObject, componentMap);
            }

            // The array is stored even when empty, and the same array instance is returned to
            // every later caller, so changes made to it by one caller are seen by all.
            components = gameObject.GetComponents<T>();
            componentMap.Add(typeof(T), components);
            return components;
        }

        //! @method
        //! @param this
        //! @brief 获取父级所有缓存的组件数组
        //! @details 从缓存中查找或创建并缓存父级组件数组
        //! @return T[] - 找到的父级组件数组
        public static T[] GetCachedParentComponents<T>(this GameObject gameObject)
        {
            Dictionary<System.Type, object[]> componentMap;
            T[] components;

            if (s_GameObjectParentComponentsMap.TryGetValue(gameObject, out componentMap))
            {
                object[] cachedComponents;
                if (componentMap.TryGetValue(typeof(T), out cachedComponents))
                {
                    return cachedComponents as T[];
                }
            }
            else
            {
                componentMap = new Dictionary<System.Type, object[]>();
                RemoveDestroyedKeys(s_GameObjectParentComponentsMap);
                s_GameObjectParentComponentsMap.Add(gameObject, componentMap);
            }

            components = gameObject.GetComponentsInParent<T>();
            componentMap.Add(typeof(T), components as object[]);

            return components;
        }

        //! @method
        //! @param this
        //! @brief 获取非激活的父级缓存组件
        //! @details 从缓存中查找或创建并缓存非激活父级组件实例
        //! @return (T) - 找到的非激活父级组件实例
        public static T GetCachedInactiveComponentInParent<T>(this GameObject gameObject) where T : Component
        {
            Dictionary<System.Type, object> componentMap;

            // Same lookup as the other single-component caches, but the ancestor walk below
            // searches with no active check.
            if (s_GameObjectInactiveParentComponentMap.TryGetValue(gameObject, out componentMap))
            {
                object cachedComponent;
                if (componentMap.TryGetValue(typeof(T), out cachedComponent))
                {
                    return (T)cachedComponent;
                }
            }
            else
            {
                componentMap = new Dictionary<System.Type, object>();
                RemoveDestroyedKeys(s_GameObjectInactiveParentComponentMap);
                s_GameObjectInactiveParentComponentMap.Add(gameObject, componentMap);
            }

            var component = default(T);

            // Walks from the object's own transform up through each parent, calling GetComponent
            // on each, so the search reaches components on inactive objects as well.
            for (Transform parentTransform = gameObject.transform; parentTransform != null; parentTransform = parentTransform.parent)
            {
                if ((component = parentTransform.GetComponent<T>()) != null)
                {
                    break;
                }
            }

            // Unlike the other single-component caches this stores null too, so a miss is
            // remembered and later calls return null without walking again.
            componentMap.Add(typeof(T), component);

            return component;
        }


        //! @description get or add a component. Usage example:
        //!		BoxCollider boxCollider = gameObject.GetOrAddComponent<BoxCollider>();
        /// <summary>
        /// 如果组件存在则返回组件，如果组件不存在则添加该组件
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject parentGO, bool hierachy = false) where T : Component
        {
            // With hierachy set, GetComponentInChildren checks the object and its descendants;
            // when nothing is found the new component is still added to parentGO itself, not to a
            // child.
            T comp = hierachy ? parentGO.GetComponentInChildren<T> () : parentGO.GetComponent<T>();
            if (null == comp)
            {
                comp = parentGO.AddComponent<T>();
            }
            return comp;
        }

        /// <summary>
        /// Type-based form of the same get-or-add for callers that only have a System.Type at
        /// runtime.
        /// </summary>
        public static Component GetOrAddComponent(this GameObject parentGO, System.Type type, bool hierachy = false)
        {
            var comp = hierachy ? parentGO.GetComponentInChildren(type) : parentGO.GetComponent(type);
            if (null == comp)
            {
                comp = parentGO.AddComponent(type);
            }
            return comp;
        }

        //! @description find out if a GameObject has been destroyed
        public static bool IsDestroyed(this GameObject gameObject)
        {
            // Unity's == reports true for both a real null and a destroyed object; ReferenceEquals
            // separates them, so this is true only for a destroyed object still held by reference.
            return gameObject == null && !ReferenceEquals(gameObject, null);
        }






        #region Transform Query

        //! @method
        //! @param this
        //! @method GetChildComponents
        //! @details get all the child components of a transform
        public static IEnumerable<T> GetChildComponents<T>(this Transform target) where T : Component
        {
            // Lazily yields one entry per child in child order, including null for a child that
            // lacks T, so the sequence length always equals childCount.
            for (int i = 0; i < target.childCount; i++)
            {
                yield return target.GetChild(i).GetComponent<T>();
            }

            yield break;
        }

        //! @description get all the child components of a gameobject
        public static IEnumerable<T> GetChildComponents<T>(this GameObject target) where T : Component
        {
            return GetChildComponents<T>(target.transform);
        }

        //! @description get child component of a transform
        public static T GetChildComponent<T>(this Transform target, int index) where T : Component
        {
            // An out-of-range index returns null instead of letting GetChild throw.
            if (index < 0 || index >= target.childCount)
            {
                return null;
            }

            return target.GetChild(index).GetComponent<T>();
        }

        //! @description get child component of a gameobject
        public static T GetChildComponent<T>(this GameObject target, int index) where T : Component
        {
            return GetChildComponent<T>(target.transform, index);
        }

        //! @description get all the child gameobjects of a transform
        public static IEnumerable<GameObject> GetChildGameObjects(this Transform target)
        {
            for (int i = 0; i < target.childCount; i++)
            {
                yield return target.GetChild(i).gameObject;
            }

            yield break;
        }

        //! @description get all the child gameobjects of a gameobject
        public static IEnumerable<GameObject> GetChildGameObjects(this GameObject target)
        {
            return GetChildGameObjects(target.transform);
        }

        //! @description get all the children of a transform
        public static IEnumerable<Transform> GetChildren(this Transform target)
        {
            for (int i = 0; i < target.childCount; i++)
            {
                yield return target.GetChild(i);
            }

            yield break;
        }

        //! @description get all the children of a gameobject's transform
        public static IEnumerable<Transform> GetChildren(this GameObject target)
        {
            return GetChildren(target.transform);
        }

        public static string GetTextValue(this Dropdown dropdown)
        {
            // The selected value is used directly as the index into options, returning the text of
            // the chosen entry.
            return dropdown.options[dropdown.value].text;
        }

        public static string GetTextValue(this TMPro.TMP_Dropdown dropdown)
        {
            return dropdown.options[dropdown.value].text;
        }

        #endregion

    }
}
