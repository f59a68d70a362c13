// Stand-in for UnityEngine's Resources (the engine is not available here): loads what exists under a Resources/
// folder in Application.dataPath (text files as TextAsset, images as Texture2D). The repository holds no prefabs or art,
// so a missing prefab is made up: a GameObject, with the component named like the file if such a class exists, whose
// serialized references are filled with blank objects; missing art is a blank placeholder; missing text is null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset => m_asset;
    }

    public static class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes", ".html", ".htm", ".yaml", ".md" };
        static readonly string[] s_imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".bmp" };
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_componentTypes = new Dictionary<string, Type>();
        static string s_foldersOf;
        static List<string> s_folders;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            lock (s_loaded)
            {
                if (s_loaded.TryGetValue(key, out var cached) && cached != null) return cached;
                var asset = LoadFile(path, systemTypeInstance) ?? Placeholder(path, systemTypeInstance);
                s_loaded[key] = asset;
                return asset;
            }
        }

        /// <summary>Loads at once; the request is already done when it is returned.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { m_asset = Load(path, typeof(T)) };
            request.Complete();
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        // ---- files under Resources/ ----

        static Object LoadFile(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (Array.IndexOf(s_textExtensions, ext) >= 0)
                asset = new TextAsset(File.ReadAllBytes(file));
            else if (Array.IndexOf(s_imageExtensions, ext) >= 0)
                asset = type == typeof(Sprite) ? (Object)new Sprite() : Texture2D.Decode(File.ReadAllBytes(file));
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static string FindFile(string path)
        {
            string dataPath = Application.dataPath;
            if (s_foldersOf != dataPath)
            {
                s_folders = Directory.Exists(dataPath)
                    ? new List<string>(Directory.EnumerateDirectories(dataPath, "Resources", SearchOption.AllDirectories))
                    : new List<string>();
                s_foldersOf = dataPath;
            }
            string name = Path.GetFileName(path);
            foreach (var dir in s_folders)
            {
                string folder = Path.Combine(dir, Path.GetDirectoryName(path) ?? "");
                if (!Directory.Exists(folder)) continue;
                foreach (var file in Directory.EnumerateFiles(folder, name + ".*"))
                    if (Path.GetFileNameWithoutExtension(file) == name && !file.EndsWith(".meta")) return file;
            }
            return null;
        }

        // ---- placeholders ----

        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                Type componentType = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? type : ComponentTypeNamed(Path.GetFileNameWithoutExtension(name));
                var prefab = new GameObject(name, true, typeof(Transform));
                if (componentType != null) prefab.AddComponent(componentType);
                foreach (var c in prefab.m_components.ToArray()) FillReferences(c, prefab, 0);
                return type == typeof(GameObject) || type == typeof(Object) ? prefab : (Object)prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset)) return null;
            var blank = Blank(type);
            if (blank != null) blank.name = name;
            return blank;
        }

        static Type ComponentTypeNamed(string name)
        {
            lock (s_componentTypes)
            {
                if (s_componentTypes.TryGetValue(name, out var found)) return found;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var t in types)
                        if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                            found = t;
                }
                s_componentTypes[name] = found;
                return found;
            }
        }

        /// <summary>A blank stand-in for missing art (texture, sprite, material, ...), or null for other types.</summary>
        internal static Object Blank(Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2);
            if (type == typeof(Material)) return new Material(new Shader());
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            return (Object)Activator.CreateInstance(type, true);
        }

        /// <summary>Fills the serialized references the prefab would have set in the inspector with blank objects (children of the prefab).</summary>
        static void FillReferences(object target, GameObject owner, int depth)
        {
            var type = target.GetType();
            if (type.Assembly == typeof(Object).Assembly) return;
            foreach (var f in ObjectCloner.Fields(type))
            {
                if (!ObjectCloner.IsSerialized(f)) continue;
                object value = f.GetValue(target);
                if (value == null || (value is Object o && !o))
                    f.SetValue(target, MakeBlank(f.FieldType, f.Name, owner, depth));
                else if (value is IList list && !(value is Array arr && arr.Length == 0))
                {
                    Type elementType = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = MakeBlank(elementType, f.Name + i, owner, depth);
                        else if (!(list[i] is Object) && !elementType.IsPrimitive && elementType != typeof(string) && !elementType.IsValueType && depth < 3)
                            FillReferences(list[i], owner, depth + 1);
                    }
                }
                else if (!(value is Object) && !(value is string) && !f.FieldType.IsValueType && depth < 3)
                    FillReferences(value, owner, depth + 1);
            }
        }

        static object MakeBlank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
            {
                if (depth >= 2) return null;
                var child = new GameObject(name, true, type == typeof(RectTransform) ? typeof(RectTransform) : typeof(Transform));
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(GameObject)) return child;
                var component = child.GetComponent(type) ?? child.AddComponent(type);
                foreach (var c in child.m_components.ToArray()) FillReferences(c, child, depth + 1);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                var blank = Blank(type);
                if (blank != null) blank.name = name;
                return blank;
            }
            if (!type.IsValueType && !type.IsAbstract && type.IsSerializable && depth < 3
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var instance = Activator.CreateInstance(type, true);
                FillReferences(instance, owner, depth + 1);
                return instance;
            }
            return null;
        }

        internal static void Reset()
        {
            lock (s_loaded)
            {
                s_loaded.Clear();
                s_foldersOf = null;
            }
        }
    }
}
