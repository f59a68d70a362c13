// Stand-in for the engine's object copying behind Object.Instantiate (the engine is not available here): a GameObject
// is copied with its children and components; the copies get the originals' serialized fields (public or
// [SerializeField], not [NonSerialized]), with references into the copied hierarchy pointed at the copies, as the
// engine's serializer does. Components of the engine stand-in itself keep their plain settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || !original.IsAlive)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
                return original.CloneShallow();

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copies = new List<GameObject>();
            GameObject root = CopyObjects(sourceRoot, map, copies);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, src.GetType(), map, 0);

            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, worldSpace);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;

            // the copy joins the scene: scripts get Awake/OnEnable now that every field is in place
            foreach (var go in copies)
                foreach (var c in go.m_components.ToArray())
                    c.SyncState();

            return map[original];
        }

        static GameObject CopyObjects(GameObject src, Dictionary<Object, Object> map, List<GameObject> copies)
        {
            var go = new GameObject(src.name, false, src.transform.GetType());
            copies.Add(go);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;

            Transform st = src.transform, dt = go.transform;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            {
                dr.anchorMin = sr.anchorMin;
                dr.anchorMax = sr.anchorMax;
                dr.pivot = sr.pivot;
                dr.sizeDelta = sr.sizeDelta;
            }
            map[st] = dt;

            foreach (var c in src.m_components)
            {
                if (c is Transform || !c.IsAlive) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                go.AttachComponent(copy);
                map[c] = copy;
            }

            foreach (var child in st.m_children)
            {
                var childCopy = CopyObjects(child.gameObject, map, copies);
                childCopy.transform.m_parent = dt;
                dt.m_children.Add(childCopy.transform);
            }
            return go;
        }

        /// <summary>Fields from the type down to (not including) the engine's own script base classes.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFields))
                    yield return f;
        }

        /// <summary>Whether the engine's serializer keeps the field: public or [SerializeField], not [NonSerialized], readonly or const.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(type.GetGenericArguments()[0]);
            if (type.IsValueType && type.Namespace == "UnityEngine") return true;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericType) return false;
            return type.IsSerializable && type.Assembly != typeof(object).Assembly;
        }

        /// <summary>Copies the serialized fields (every field for the engine stand-in's own types) from src to dst.</summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            bool engineType = type.Assembly == typeof(Object).Assembly;
            foreach (var f in Fields(type))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                if (engineType)
                {
                    // the engine's own components keep their settings (values, strings, asset and hierarchy references,
                    // [SerializeField] lists such as a dropdown's options); what they build at run time (other lists,
                    // dictionaries, listeners) starts fresh in the copy
                    var t = f.FieldType;
                    if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                        || (t.IsArray && (t.GetElementType().IsValueType || typeof(Object).IsAssignableFrom(t.GetElementType())))
                        || f.IsDefined(typeof(SerializeField), false))
                        f.SetValue(dst, CopyValue(f.GetValue(src), t, map, depth));
                }
                else if (IsSerialized(f))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value.GetType().IsValueType && value.GetType().Namespace == "UnityEngine") return value;
            if (value is Array array)
            {
                var elementType = type.GetElementType() ?? value.GetType().GetElementType();
                var copy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), elementType, map, depth), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var elementType = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, elementType, map, depth));
                return copy;
            }
            if (depth >= 7) return null; // the engine's serializer stops at this depth as well
            var actual = value.GetType();
            var result = actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(actual, true)
                : RuntimeHelpers.GetUninitializedObject(actual);
            CopyFields(value, result, actual, map, depth + 1);
            return result;
        }
    }
}
