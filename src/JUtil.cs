using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Random = System.Random;

namespace Zensator
{
    /// <summary>
    /// Engine utilities: object ids, random numbers, type names, JSON, transforms and frame time.
    /// </summary>
    public class JUtil
    {
        /// <summary>
        /// Frame rate that frame counts in data assume when none is given.
        /// </summary>
        public const float DefaultFrameRate = 30.0f;

        #region Unique id
        private static long _uniqueIndex;

        /// <summary>
        /// Next id of this process (thread-safe). Ids count up from the index last set by
        /// SetUniqueIndex.
        /// </summary>
        public static long CreateUniqueId()
        {
            return Interlocked.Increment(ref _uniqueIndex);
        }

        /// <summary>
        /// Moves the id counter, so that processes given different indexes hand out ids from
        /// different ranges.
        /// </summary>
        public static void SetUniqueIndex(long index)
        {
            Interlocked.Exchange(ref _uniqueIndex, index);
        }
        #endregion

        #region Random
        private static readonly Random _random = new Random();

        /// <summary>
        /// A whole number from min to max, both included.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            if (max < min)
            {
                (min, max) = (max, min);
            }
            lock (_random)
            {
                return (int)(min + (long)(_random.NextDouble() * ((long)max - min + 1)));
            }
        }

        /// <summary>
        /// A vector on the ground plane with x in [-xRange, xRange], z in [-zRange, zRange] and
        /// y 0; normalized to a direction when asked.
        /// </summary>
        public static Vector3 RandomVectorXZ(float xRange, float zRange, bool normalize)
        {
            float x, z;
            lock (_random)
            {
                x = (float)((_random.NextDouble() * 2.0 - 1.0) * xRange);
                z = (float)((_random.NextDouble() * 2.0 - 1.0) * zRange);
            }
            var v = new Vector3(x, 0, z);
            return normalize ? v.normalized : v;
        }
        #endregion

        #region Types
        private static readonly ConcurrentDictionary<string, Type> _types = new ConcurrentDictionary<string, Type>();

        /// <summary>
        /// Name under which GetType finds the type again: the full name (with '+' for nested
        /// types and assembly-qualified generic arguments).
        /// </summary>
        public static string TypeToString(Type type)
        {
            return null == type ? "" : (type.FullName ?? type.Name);
        }

        /// <summary>
        /// Finds a type by assembly-qualified name, by full name in any loaded assembly, or, as a
        /// last resort, by its short name (as written by Type.Name). Returns null when nothing
        /// matches.
        /// </summary>
        public static Type GetType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            if (_types.TryGetValue(typeName, out var cached))
            {
                return cached;
            }
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            var type = Type.GetType(typeName, false)
                       ?? assemblies.Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null)
                       ?? assemblies.SelectMany(loadableTypes).FirstOrDefault(t => t.Name == typeName);
            if (null != type)
            {
                _types[typeName] = type;
            }
            return type;
        }

        private static IEnumerable<Type> loadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// True when an object of type other may stand where type is asked for: the same type or
        /// one derived from it.
        /// </summary>
        public static bool IsSameType(Type type, Type other)
        {
            return null != type && null != other && type.IsAssignableFrom(other);
        }

        /// <summary>
        /// Element type of an array or generic collection (List&lt;T&gt; gives T); object when the
        /// collection is not typed.
        /// </summary>
        public static Type GetCollectionType(Type collectionType)
        {
            if (collectionType.IsArray)
            {
                return collectionType.GetElementType();
            }
            var enumerable = collectionType.IsGenericType && collectionType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? collectionType
                : collectionType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0] ?? typeof(object);
        }
        #endregion

        #region Json
        private static readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new NetDataContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value, _jsonSettings);
        }

        /// <summary>
        /// Parses JSON text into T. For a primitive T the plain text is also taken (so "True" or
        /// an unquoted word read back from a parsed array still converts).
        /// </summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, _jsonSettings);
            }
            catch (JsonReaderException)
            {
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(string))
                {
                    return (T)(object)json;
                }
                if (type.IsEnum)
                {
                    return (T)Enum.Parse(type, json, true);
                }
                if (type.IsPrimitive)
                {
                    return (T)Convert.ChangeType(json, type, System.Globalization.CultureInfo.InvariantCulture);
                }
                throw;
            }
        }

        /// <summary>
        /// JNetData is marked [JsonObject(MemberSerialization.OptIn)] but no member carries
        /// [JsonProperty], which would turn every net data into {}. Opt-in types are therefore
        /// written member by member like any other type: public fields and the properties that can
        /// be set. Structs (Vector3 and the like) keep only settable members too, so derived values
        /// such as normalized or magnitude are left out.
        /// </summary>
        private class NetDataContractResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                if (memberSerialization != MemberSerialization.OptIn && !type.IsValueType)
                {
                    return base.CreateProperties(type, memberSerialization);
                }
                return base.CreateProperties(type, MemberSerialization.OptOut)
                    .Where(p => p.Writable || p.HasMemberAttribute)
                    .ToList();
            }
        }
        #endregion

        #region Transform
        /// <summary>
        /// Puts the transform at its parent's origin with no rotation, and unit scale if asked.
        /// </summary>
        public static void ResetTransform(Transform transform, bool scale = true)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            if (scale)
            {
                transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Depth-first search of the transform and everything under it for the first with the name.
        /// </summary>
        public static Transform FindTransform(Transform root, string name)
        {
            if (null == root)
            {
                return null;
            }
            if (root.name == name)
            {
                return root;
            }
            for (int i = 0; i < root.childCount; ++i)
            {
                var found = FindTransform(root.GetChild(i), name);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Destroys every child GameObject of parent, at the end of the frame or at once.
        /// </summary>
        public static void DestroyAllChildren(Transform parent, bool immediate = false)
        {
            if (null == parent)
            {
                return;
            }
            for (int i = parent.childCount - 1; i >= 0; --i)
            {
                var child = parent.GetChild(i).gameObject;
                if (immediate)
                {
                    UnityEngine.Object.DestroyImmediate(child);
                }
                else
                {
                    UnityEngine.Object.Destroy(child);
                }
            }
        }

        /// <summary>
        /// True when the point lies in front of the transform (less than 90 degrees from its
        /// forward direction).
        /// </summary>
        public static bool InFront(Transform transform, Vector3 point)
        {
            return Vector3.Dot(transform.forward, point - transform.position) > 0;
        }
        #endregion

        /// <summary>
        /// Seconds taken by frame frames at frameRate frames per second (15 frames at 30 fps is 0.5).
        /// </summary>
        public static float FrameToTime(int frame, float frameRate = DefaultFrameRate)
        {
            return frame / frameRate;
        }
    }
}
