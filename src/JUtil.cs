using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zensator.Utility;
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
        /// Next id of this process counted from baseId, for ids kept in a range of their own
        /// (field objects start at 200000000).
        /// </summary>
        public static long CreateUniqueId(long baseId)
        {
            return baseId + CreateUniqueId();
        }

        private static int _uniqueIndex32;

        /// <summary>
        /// Next 32-bit id of this process (thread-safe), counting up from 1.
        /// </summary>
        public static int CreateUniqueId32()
        {
            return Interlocked.Increment(ref _uniqueIndex32);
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
        /// A whole number from min up to max, max not included (min when they are equal), as the
        /// engine's int Random.Range: RandomRange(0, list.Count) is an index of the list.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            if (max < min)
            {
                (min, max) = (max, min);
            }
            lock (_random)
            {
                return (int)(min + (long)(_random.NextDouble() * ((long)max - min)));
            }
        }

        /// <summary>
        /// A vector on the ground plane with x in [-xRange, xRange], z in [-zRange, zRange] and
        /// y 0; normalized to a direction when asked.
        /// </summary>
        public static Vector3 RandomVectorXZ(float xRange, float zRange, bool normalize = false)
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

        /// <summary>
        /// RandomVectorXZ with the same range on x and z.
        /// </summary>
        public static Vector3 RandomVectorXZ(float range, bool normalize = false)
        {
            return RandomVectorXZ(range, range, normalize);
        }

        /// <summary>
        /// A number from min to max.
        /// </summary>
        public static float RandomRange(float min, float max)
        {
            lock (_random)
            {
                return (float)(min + _random.NextDouble() * (max - min));
            }
        }

        /// <summary>
        /// A vector with each of x, y and z in [-range, range].
        /// </summary>
        public static Vector3 RandomVector3(float range)
        {
            return new Vector3(RandomRange(-range, range), RandomRange(-range, range), RandomRange(-range, range));
        }

        /// <summary>
        /// Puts the list in a random order, in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; --i)
            {
                int j = RandomRange(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }
        }

        /// <summary>
        /// A point inside the collider's world bounds.
        /// </summary>
        public static Vector3 RandomRange(Collider collider)
        {
            var bounds = collider.bounds;
            var min = bounds.min;
            var max = bounds.max;
            return new Vector3(RandomRange(min.x, max.x), RandomRange(min.y, max.y), RandomRange(min.z, max.z));
        }

        /// <summary>
        /// True with the given chance (0.2 is one time in five).
        /// </summary>
        public static bool RandomRate(float rate)
        {
            lock (_random)
            {
                return _random.NextDouble() < rate;
            }
        }

        /// <summary>
        /// With the given chance a count from min up to max (max not included), otherwise 0.
        /// </summary>
        public static int RandomRate(int min, int max, float rate)
        {
            return RandomRate(rate) ? RandomRange(min, max) : 0;
        }
        #endregion

        #region Math
        public const float DegreesToRadians = Mathf.PI / 180.0f;
        public const float RadiansToDegree = 180.0f / Mathf.PI;

        public static bool InRange(float value, float min, float max)
        {
            return min <= value && value <= max;
        }

        /// <summary>
        /// True when frame lies from startFrame to endFrame, both included.
        /// </summary>
        public static bool InRangeFrame(int startFrame, int endFrame, int frame)
        {
            return startFrame <= frame && frame <= endFrame;
        }

        public static float Lerp(float from, float to, float t)
        {
            return Mathf.Lerp(from, to, t);
        }

        /// <summary>
        /// Where value lies between from and to, as 0 to 1 (clamped); 0 when from equals to.
        /// </summary>
        public static float InverseLerp(float from, float to, float value)
        {
            return from == to ? 0f : Mathf.Clamp01((value - from) / (to - from));
        }

        public static bool InLayerMask(int layerMask, int layer)
        {
            return (layerMask & (1 << layer)) != 0;
        }

        /// <summary>
        /// Reads the index-th number (counted from 1) of a list separated by spaces, commas or
        /// semicolons into value. value is left as it was when there is no such number.
        /// </summary>
        public static bool Sscanf<T>(string text, int index, ref T value)
        {
            if (string.IsNullOrEmpty(text) || index < 1)
            {
                return false;
            }
            var tokens = text.Split(new[] { ' ', ',', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length < index)
            {
                return false;
            }
            try
            {
                value = (T)Convert.ChangeType(tokens[index - 1], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static float DistanceXZ(Vector3 a, Vector3 b)
        {
            return Mathf.Sqrt(DistanceXZSquare(a, b));
        }

        public static float DistanceXZSquare(Vector3 a, Vector3 b)
        {
            float x = a.x - b.x;
            float z = a.z - b.z;
            return x * x + z * z;
        }

        /// <summary>
        /// Direction from one point to another, normalized when asked.
        /// </summary>
        public static Vector3 MakeDirection(Vector3 from, Vector3 to, bool normalize = true)
        {
            var direction = to - from;
            return normalize ? direction.normalized : direction;
        }

        /// <summary>
        /// Direction from one point to another on the ground plane (y 0).
        /// </summary>
        public static Vector3 MakeDirectionXZ(Vector3 from, Vector3 to, bool normalize = true)
        {
            var direction = to - from;
            direction.y = 0;
            return normalize ? direction.normalized : direction;
        }

        /// <summary>
        /// Yaw in degrees of a direction: 0 along +z, 90 along +x.
        /// </summary>
        public static float Angle(Vector3 direction)
        {
            return Mathf.Atan2(direction.x, direction.z) * RadiansToDegree;
        }

        /// <summary>
        /// Angle in degrees between two directions (0 to 180); 0 when either is zero.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            return Vector3.Angle(from, to);
        }

        /// <summary>
        /// Yaw of direction measured from reference, clockwise seen from above, 0 to 360.
        /// </summary>
        public static float Angle360(Vector3 direction, Vector3 reference)
        {
            float angle = Angle(direction) - Angle(reference);
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        /// <summary>
        /// Ground-plane direction of a yaw in degrees (the inverse of Angle).
        /// </summary>
        public static Vector3 AngleToDirection(float angle)
        {
            float radian = angle * DegreesToRadians;
            return new Vector3(Mathf.Sin(radian), 0, Mathf.Cos(radian));
        }

        /// <summary>
        /// Eased value between start (time 0) and end (time 1). The curve is named by the enum
        /// member: Ease + In, Out or InOut + Sine, Quad, Cubic, Quart, Quint, Expo, Cric (circular),
        /// Back, Elastic or Bounce; any other name is linear.
        /// </summary>
        public static float GetEaseCurveValue(Enum curveType, float time, float end, float start)
        {
            float t = Mathf.Clamp01(time);
            string name = curveType.ToString();
            string curve = name.StartsWith("Ease") ? name.Substring(4) : name;
            float eased;
            if (curve.StartsWith("InOut"))
            {
                string kind = curve.Substring(5);
                eased = t < 0.5f ? easeIn(kind, t * 2f) * 0.5f : 1f - easeIn(kind, (1f - t) * 2f) * 0.5f;
            }
            else if (curve.StartsWith("Out"))
            {
                eased = 1f - easeIn(curve.Substring(3), 1f - t);
            }
            else if (curve.StartsWith("In"))
            {
                eased = easeIn(curve.Substring(2), t);
            }
            else
            {
                eased = t;
            }
            return start + (end - start) * eased;
        }

        private static float easeIn(string kind, float t)
        {
            switch (kind)
            {
                case "Sine": return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
                case "Quad": return t * t;
                case "Cubic": return t * t * t;
                case "Quart": return t * t * t * t;
                case "Quint": return t * t * t * t * t;
                case "Expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                case "Cric":
                case "Circ": return 1f - Mathf.Sqrt(1f - t * t);
                case "Back": return t * t * (2.70158f * t - 1.70158f);
                case "Elastic": return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
                case "Bounce": return 1f - bounceOut(1f - t);
                default: return t;
            }
        }

        private static float bounceOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        public static void CapsuleColliderEndCaps(CapsuleCollider capsule, Vector3 position, Quaternion rotation, out Vector3 firstEndCap, out Vector3 secondEndCap)
        {
            MathUtility.CapsuleColliderEndCaps(capsule, position, rotation, out firstEndCap, out secondEndCap);
        }

        public static float ColliderRadiusMultiplier(Collider collider)
        {
            return MathUtility.ColliderRadiusMultiplier(collider);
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
        /// True when obj's type is exactly T.
        /// </summary>
        public static bool IsSameType<T>(object obj)
        {
            return null != obj && obj.GetType() == typeof(T);
        }

        /// <summary>
        /// True when obj is a T (a T itself or a subclass of it).
        /// </summary>
        public static bool IsSubclassOf<T>(object obj)
        {
            return obj is T;
        }

        /// <summary>
        /// Value of the enum member named text (case ignored), or defaultValue when text is empty
        /// or names no member.
        /// </summary>
        public static T ParseEnum<T>(string text, T defaultValue = default) where T : struct
        {
            if (string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }
            return Enum.TryParse(text.Trim(), true, out T value) ? value : defaultValue;
        }

        /// <summary>
        /// Deep copy through the binary serialization (public fields and settable properties).
        /// </summary>
        public static object Clone(object source)
        {
            if (null == source)
            {
                return null;
            }
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                JSerialization.Serialize(writer, source);
                writer.Flush();
                stream.Position = 0;
                return JSerialization.Deserialize<object>(new BinaryReader(stream));
            }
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
        /// A web reply as the content server sends it: [status, data].
        /// </summary>
        public static string ToJson(string status, object data)
        {
            return ToJson(new object[] { status, data });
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
        /// Reads JSON into an object shaped like the anonymous-type sample (new { Id = 0L }). JSON
        /// given as an object (already parsed) is written out and read again.
        /// </summary>
        public static T FromJsonAnonymousType<T>(object json, T anonymousTypeObject)
        {
            var text = json as string ?? ToJson(json);
            return JsonConvert.DeserializeAnonymousType(text, anonymousTypeObject, _jsonSettings);
        }

        /// <summary>
        /// Writes value as indented JSON to the file, replacing it.
        /// </summary>
        public static void SerializeJson(string path, object value)
        {
            File.WriteAllText(JFile.GetFullPath(path), JsonConvert.SerializeObject(value, Formatting.Indented, _jsonSettings));
        }

        /// <summary>
        /// Reads the JSON file into T; default(T) when there is no such file.
        /// </summary>
        public static T DeserializeJson<T>(string path)
        {
            if (!JFile.Exists(path))
            {
                return default;
            }
            return FromJson<T>(JFile.ReadAllText(path));
        }

        /// <summary>
        /// JNetData is marked [JsonObject(MemberSerialization.OptIn)] but no member carries
        /// [JsonProperty], which would turn every net data into {}. Opt-in types are therefore
        /// written member by member like any other type: public fields and the properties that can
        /// be set, but for [JNonSerialized] members (the members JSerialization writes). Structs
        /// (Vector3 and the like) keep only settable members too, so derived values such as
        /// normalized or magnitude are left out.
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
                    .Where(p => (p.Writable || p.HasMemberAttribute) && p.AttributeProvider.GetAttributes(typeof(JNonSerialized), true).Count == 0)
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
        public static void DestroyAllChildren(GameObject parent, bool immediate = false)
        {
            if (null != parent)
            {
                DestroyAllChildren(parent.transform, immediate);
            }
        }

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
        /// New GameObject with the name, under parent when one is given (keeping its local
        /// transform at the parent's origin).
        /// </summary>
        public static GameObject CreateGameObject(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (null != parent)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>
        /// New GameObject with a RectTransform stretched over the whole parent (for UI roots).
        /// </summary>
        public static RectTransform NewRectTransform(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rect = go.GetComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
            return rect;
        }

        /// <summary>
        /// The UI rectangle of go (its transform), or null when go is not a UI object.
        /// </summary>
        public static RectTransform GetRectTransform(GameObject go)
        {
            return go.transform as RectTransform;
        }

        /// <summary>
        /// The GameObject of FindTransform(root, name), or null.
        /// </summary>
        public static GameObject FindGameObject(Transform root, string name)
        {
            var found = FindTransform(root, name);
            return null == found ? null : found.gameObject;
        }

        /// <summary>
        /// Puts child under parent (null parent detaches it), keeping its world transform unless
        /// resetTransform puts it at the parent's origin.
        /// </summary>
        public static void SetParent(Transform parent, Transform child, bool resetTransform = false)
        {
            if (null == child)
            {
                return;
            }
            child.SetParent(parent, !resetTransform);
            if (resetTransform)
            {
                ResetTransform(child);
            }
        }

        public static void SetParent(GameObject parent, GameObject child, bool resetTransform = false)
        {
            SetParent(null == parent ? null : parent.transform, child, resetTransform);
        }

        public static void SetParent(Transform parent, GameObject child, bool resetTransform = false)
        {
            if (null != child)
            {
                SetParent(parent, child.transform, resetTransform);
            }
        }

        /// <summary>
        /// SetLayer by the layer's name.
        /// </summary>
        public static void SetLayer(GameObject go, string layerName)
        {
            SetLayer(go, LayerMask.NameToLayer(layerName));
        }

        /// <summary>
        /// Sets the layer of the GameObject and everything under it.
        /// </summary>
        public static void SetLayer(GameObject go, int layer)
        {
            if (null == go)
            {
                return;
            }
            go.layer = layer;
            var transform = go.transform;
            for (int i = 0; i < transform.childCount; ++i)
            {
                SetLayer(transform.GetChild(i).gameObject, layer);
            }
        }

        /// <summary>
        /// The GameObject's component of type T (a component or an interface), or null.
        /// </summary>
        public static T GetComponentForType<T>(GameObject go) where T : class
        {
            return null == go ? null : go.GetComponent(typeof(T)) as T;
        }

        /// <summary>
        /// Gives dst every component of src that dst has none of, with src's field values
        /// (Transform excepted), then destroys src if asked.
        /// </summary>
        public static void CopyAllComponents(GameObject src, GameObject dst, bool destroySource)
        {
            if (null == src || null == dst)
            {
                return;
            }
            foreach (var component in src.GetComponents<Component>())
            {
                if (null == component || component is Transform)
                {
                    continue;
                }
                var type = component.GetType();
                if (null != dst.GetComponent(type))
                {
                    continue;
                }
                var copy = dst.AddComponent(type);
                for (var t = type; null != t && t != typeof(Component); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized && !field.IsInitOnly)
                        {
                            field.SetValue(copy, field.GetValue(component));
                        }
                    }
                }
            }
            if (destroySource)
            {
                UnityEngine.Object.Destroy(src);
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

        /// <summary>
        /// The world box around every renderer of the object and its children; an object that draws
        /// nothing gives an empty box at its position.
        /// </summary>
        public static Bounds FindBoundingBox(GameObject go)
        {
            var renderers = go.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return new Bounds(go.transform.position, Vector3.zero);
            }
            Vector3 min = renderers[0].bounds.min, max = renderers[0].bounds.max;
            foreach (var renderer in renderers)
            {
                min = Vector3.Min(min, renderer.bounds.min);
                max = Vector3.Max(max, renderer.bounds.max);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>
        /// Casts the camera's ray through the screen point against the colliders of the named layer
        /// (every default layer when the name is null or empty); true with the nearest hit.
        /// </summary>
        public static bool RaycastScreen(Camera camera, Vector3 screenPosition, out RaycastHit hit, string layerName)
        {
            return Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit, float.PositiveInfinity, raycastLayerMask(layerName));
        }

        /// <summary>
        /// Every hit of the camera's ray through the screen point, nearest first (layers as in
        /// RaycastScreen).
        /// </summary>
        public static RaycastHit[] RaycastAllScreen(Camera camera, Vector3 screenPosition, string layerName)
        {
            var hits = Physics.RaycastAll(camera.ScreenPointToRay(screenPosition), float.PositiveInfinity, raycastLayerMask(layerName));
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        /// <summary>
        /// RaycastScreen against every default layer.
        /// </summary>
        public static bool RaycastScreen(Camera camera, Vector3 screenPosition, out RaycastHit hit)
        {
            return RaycastScreen(camera, screenPosition, out hit, null);
        }

        public static RaycastHit[] RaycastAllScreen(Camera camera, Vector3 screenPosition)
        {
            return RaycastAllScreen(camera, screenPosition, null);
        }

        static int raycastLayerMask(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? ~(1 << 2) : LayerMask.GetMask(layerName);
        }
        #endregion

        #region UI
        /// <summary>
        /// True when the mouse is over something a raycaster of the current EventSystem hits.
        /// </summary>
        public static bool IsPointerOverUI()
        {
            var eventSystem = EventSystem.current;
            if (null == eventSystem)
            {
                return false;
            }
            var eventData = new PointerEventData(eventSystem) { position = Input.mousePosition };
            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(eventData, results);
            return results.Count > 0;
        }

        /// <summary>
        /// True while a text input field has the focus, so key presses are typing.
        /// </summary>
        public static bool IsAnyInputFieldFocus()
        {
            var selected = null == EventSystem.current ? null : EventSystem.current.currentSelectedGameObject;
            return null != selected && null != selected.GetComponent<InputField>();
        }
        #endregion

        #region Files
        /// <summary>
        /// Creates the folder and any missing parents.
        /// </summary>
        public static void CreateFolder(string path)
        {
            Directory.CreateDirectory(JFile.GetFullPath(path));
        }

        /// <summary>
        /// Folder part of a file path, with its separator ("a/b/c.xml" gives "a/b/"); "" for a bare
        /// file name.
        /// </summary>
        public static string GetFolderName(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return "";
            }
            int index = Math.Max(filename.LastIndexOf('/'), filename.LastIndexOf('\\'));
            return index < 0 ? "" : filename.Substring(0, index + 1);
        }

        /// <summary>
        /// Writes value to the file in the binary serialization format. False when it cannot be
        /// written.
        /// </summary>
        public static bool SerializeBinary(string path, object value)
        {
            try
            {
                using (var stream = File.Create(JFile.GetFullPath(path)))
                using (var writer = new BinaryWriter(stream))
                {
                    JSerialization.Serialize(writer, value);
                }
                return true;
            }
            catch (Exception e)
            {
                JLogger.WriteError("[JUtil] SerializeBinary {0}: {1}", path, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads a T written by SerializeBinary; default(T) when there is no such file.
        /// </summary>
        public static T DeserializeBinary<T>(string path)
        {
            if (!JFile.Exists(path))
            {
                return default;
            }
            using (var file = JFile.OpenBinary(path))
            {
                return JSerialization.Deserialize<T>(file.BinaryReader);
            }
        }
        #endregion

        /// <summary>
        /// Seconds taken by frame frames at frameRate frames per second (15 frames at 30 fps is 0.5).
        /// </summary>
        public static float FrameToTime(int frame, float frameRate = DefaultFrameRate)
        {
            return frame / frameRate;
        }

        /// <summary>
        /// Frames (with fraction) taken by time seconds at frameRate frames per second (0.5
        /// seconds at 30 fps is 15).
        /// </summary>
        public static float TimeToFrame(float time, float frameRate = DefaultFrameRate)
        {
            return time * frameRate;
        }
    }
}
