/*
 * Keeps a process-wide registry of JObject instances keyed by their long Guid, through which
 * objects are added, found, removed and re-keyed. ResetGuid changes an object's key by removing
 * it, setting the new Guid and adding it back, so the key and the object's Guid stay matched.
 * Singleton objects, meaning scene JObjects whose type has a static member named "Instance", are
 * gathered once and cached. Their Guids can be exported by type name and later applied to matching
 * objects. On process exit, entity objects are destroyed and the registry is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zensator
{
    /// <summary>
    /// Object Manager
    /// </summary>
    public static class JObjectManager
    {
        /// <summary>
        /// Each key maps to one object, because Add refuses a Guid that is already present.
        /// </summary>
        private static IDictionary<long, JObject> _objects;
        public static IDictionary<long, JObject> Objects => _objects;
        /// <summary>
        /// Null until the first GetAllSingletonObjects call fills it, and not rebuilt after that.
        /// </summary>
        private static Dictionary<long, JObject> _singleton_objects;
        static JObjectManager()
        {
            _objects = new Dictionary<long, JObject>();
            AppDomain.CurrentDomain.ProcessExit += Destructor;
        }

        private static void Destructor(object sender, EventArgs e)
        {
            // Only entity objects are destroyed here, in the reverse of the dictionary's
            // enumeration order; Clear then drops the non-entity objects without calling their
            // Destroy.
            _objects.Values.Reverse().Where(o => o.IsEntity).ForEach(o => Destroy(o));
            Clear();
        }
        public static void Destroy(JEntity actor)
        {
            if (null == actor)
                return;
            Object.Destroy(actor.gameObject);
        }

        public static void Destroy<T>(T obj) where T : JObject
        {
            if (null == obj)
                return;
            // Entities are removed by destroying their whole GameObject, while other objects
            // handle their own teardown.
            if (obj.IsEntity)
                Object.Destroy(obj.gameObject);
            else
                obj.Destroy();
        }

        /// <summary>
        /// 添加新对象
        /// </summary>
        public static bool Add(JObject obj)
        {
            // A duplicate Guid leaves the existing entry in place and reports false.
            if (Exist(obj.Guid))
            {
                return false;
            }
            _objects[obj.Guid] = obj;
            return true;
        }

        /// <summary>
        /// 移除指定对象
        /// </summary>
        /// <param name="guid">指定对象的ID</param>
        /// <returns>移除是否成功</returns>
        public static bool Remove(long guid)
        {
            // Find yields null for an unknown guid, which the overload below turns into false.
            return Remove(Find(guid));
        }
        /// <summary>
        /// 移除指定对象
        /// </summary>
        /// <param name="obj">指定的对象</param>
        /// <returns>移除是否成功</returns>
        public static bool Remove(JObject obj)
        {
            if (obj == null) return false;
            return _objects.Remove(obj.Guid);
        }

        /// <summary>
        /// 清除所有对象
        /// </summary>
        public static void Clear()
        {
            _objects.Clear();
        }

        public static void ResetGuid(JObject obj, long new_guid, bool force = false)
        {
            bool changed = obj.Guid != new_guid;
            // With force set, an unchanged Guid still goes through the remove-and-add path below.
            if (!force && !changed)
                return;
            if (new_guid == 0)
            {
                JLogger.WriteError("Object GUID is 0.");
                return;
            }
            if (Exist(new_guid))
            {
                // When the object is already registered under the target Guid, only the field is
                // set.
                if (obj == _objects[new_guid])
                {
                    obj.Guid = new_guid;
                    return;
                }
                else
                {
                    JLogger.WriteError("Duplicated Object GUID:{0},PrevObj:{1}", new_guid, _objects[new_guid].Name);
                }
            }
            // Remove must come before the Guid changes, since it looks the object up by its
            // current Guid.
            Remove(obj);
            obj.Guid = new_guid;
            Add(obj);
        }
        /// <summary>
        /// 获取所有对象列表
        /// </summary>
        public static IEnumerable<JObject> ObjectList()
        {
            return _objects.Values;
        }

        /// <summary>
        /// 查找指定对象
        /// </summary>
        /// <param name="guid">对象的ID</param>
        /// <returns>查找到的对象</returns>
        public static JObject Find(long guid)
        {
            if (Exist(guid))
            {
                return _objects[guid];
            }
            else
                return null;
        }

        /// <summary>
        /// 判断对象是否存在
        /// </summary>
        /// <param name="guid">对象的ID</param>
        /// <returns>是否存在</returns>
        public static bool Exist(long guid)
        {
            return _objects.ContainsKey(guid);
        }
        /// <summary>
        /// 产生新的ID
        /// </summary>
        public static void NewGuid(JObject obj)
        {
            // Without force, a generated id equal to the current Guid leaves the object untouched.
            ResetGuid(obj, JUtil.CreateUniqueId());
        }

        public static Dictionary<long, JObject> GetAllSingletonObjects()
        {
            if (null == _singleton_objects)
            {
                // ToDictionary throws ArgumentException if two matching objects share a Guid.
                _singleton_objects = Object.FindObjectsOfType<JObject>().
                    Where((JObject obj) => JReflection.FindAllStaticMembers(obj, true, true, false).Any((MemberInfo m) => m.Name == "Instance")).
                    ToDictionary((JObject obj) => obj.Guid);
            }
            return _singleton_objects;
        }

        public static Dictionary<string, long> CollectSingletonObjectInfos()
        {
            // Two singletons of the same type would produce a duplicate key, and ToDictionary
            // would throw.
            return GetAllSingletonObjects().Values.ToDictionary((JObject so) => JUtil.TypeToString(so.GetType()), (JObject so) => so.Guid);
        }

        public static int ChangeAllSingletonObjectInfos(Dictionary<string, long> singletons)
        {
            int result = 0;
            foreach (var i in singletons)
            {
                // Entries whose type name matches no cached singleton are skipped and not counted.
                var mgr = FindSingletonObject(JUtil.GetType(i.Key));
                if (mgr != null)
                {
                    ResetGuid(mgr, i.Value);
                    ++result;
                }
            }
            return result;
        }
        public static JObject FindSingletonObject(string type_name, long obj_guid)
        {
            return Find(obj_guid);
        }

        public static JObject FindSingletonObject(Type type)
        {
            if (null == type)
                return null;
            // Matching works in both directions, so a base type finds a derived singleton and the
            // reverse also holds. The first match in enumeration order wins.
            return GetAllSingletonObjects().Values.FirstOrDefault(mgr => type.IsAssignableFrom(mgr.GetType()) || mgr.GetType().IsAssignableFrom(type));
        }
    }
}
