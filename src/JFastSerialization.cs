/*
 * Writes objects to a BinaryWriter as a binary stream that holds no member names or markers, and
 * reads them back with a BinaryReader. Serialize and DeserializeAsync both dispatch by type in the
 * same order: built-in and collection types first, then GameObjects, then any other class. The
 * class path records a null flag and the concrete type, then walks the members chosen by the
 * attributes declared at the end of the file, calling back into the dispatchers for each one.
 * Because nothing in the stream identifies a field, reads must ask for exactly the types, in
 * exactly the order, that were written. The synchronous Deserialize wrappers work only when no
 * step truly suspends, and the file and memory helpers wrap the same calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zensator
{
    /// <summary>
    /// All members are static and no fields are shared, so the only link between calls is the
    /// current position in the stream.
    /// </summary>
    public static class JFastSerialization
    {
        /// <summary>
        /// 序列化指定对象
        /// </summary>
        public static void Serialize(BinaryWriter writer, object value, Type class_type = null)
        {
            // A value or an explicit type is needed; when both are null, only a log line is
            // emitted and nothing is written.
            if (value == null && null == class_type)
            {
                JLogger.WriteFormat("[Serialize] The value and type are null.");
                return;
            }

            // With no type given, the runtime type is used, so a subclass instance is written as
            // its own type rather than as a declared base type.
            if (class_type == null)
            {
                class_type = value.GetType();
            }

            // Native and collection handling is tried first, so a List or array of GameObjects
            // takes the collection branch and each element then reaches serializeGameObject.
            if (serialize_NativeType(writer, value, class_type))
            {
                return;
            }
            else if (typeof(GameObject).IsAssignableFrom(class_type))
            {
                serializeGameObject(writer, value, class_type);
                return;
            }
            else if (class_type.IsClass)//custom class
            {
                // Reference types not handled above, MonoBehaviour components included, are
                // written as flag, type name and then members.
                serializeClassCommon(writer, value, class_type);
                return;
            }
        }
        /// <summary>
        /// Wraps the stream in a new BinaryWriter on every call; the writer is not disposed here,
        /// so the caller's stream stays open.
        /// </summary>
        public static void Serialize(Stream stream, object value, Type type = null)
        {
            Serialize(new BinaryWriter(stream), value, type);
        }
        public static void Serialize(Stream stream, params object[] args)
        {
            Serialize(new BinaryWriter(stream), args);
        }
        /// <summary>
        /// Writes each argument with its runtime type, one after another, so Deserialize(reader,
        /// MethodInfo) can read them back when the method's parameter types match. A null argument
        /// writes nothing, since no type is known for it.
        /// </summary>
        public static void Serialize(BinaryWriter writer, params object[] args)
        {
            for (int i = 0; i < args.Length; ++i)
            {
                Serialize(writer, args[i], null);
            }
        }

        /// <summary>
        /// 反序列化指定的对象
        /// </summary>
        /// <returns>解析出来的对象</returns>
        public static object Deserialize(BinaryReader reader, Type type, object obj = null, object parent = null)
        {
            // Runs the async path and requires it to have finished synchronously. Any step that
            // really awaits, such as instantiating an addressable asset on a network client,
            // leaves the task incomplete, and this throws instead of blocking.
            var promise = DeserializeAsync(reader, type, obj, parent);
            if (!promise.IsCompleted)
                throw new Exception("[FastDeserialize] Use Async Deserialization.");
            return promise.Result;
        }
        public static async Task<object> DeserializeAsync(BinaryReader reader, Type class_type, object obj = null, object parent = null)
        {
            if (null == class_type)
            {
                return null;
            }

            object new_obj = null;
            // A non-null result from the native reader ends dispatch; a null result falls through
            // to the GameObject and class branches.
            new_obj = await deserializeAsync_NativeType(reader, class_type, obj, parent);
            if (new_obj != null)
            {
                return new_obj;
            }
            else if (typeof(GameObject).IsAssignableFrom(class_type))
            {
                new_obj = await deserializeGameObjectAsync(reader, class_type, obj, parent);
                return new_obj;
            }
            else if (class_type.IsClass)//custom class
            {
                // Calls the overload that takes an expected type, so the stored class name must
                // resolve to class_type or one of its subclasses.
                new_obj = deserializeClassCommon(reader, class_type, obj, parent);
                return new_obj;
            }
            return null;
        }

        public static object Deserialize(Stream stream, Type type, object obj = null, object parent = null)
        {
            return Deserialize(new BinaryReader(stream), type, obj, parent);
        }

        public static T Deserialize<T>(Stream stream, object obj = null, object parent = null)
        {
            return (T)Deserialize(new BinaryReader(stream), typeof(T), obj, parent);
        }
        public static T Deserialize<T>(BinaryReader reader, object obj = null, object parent = null)
        {
            return (T)Deserialize(reader, typeof(T), obj, parent);
        }

        public static async Task<object> DeserializeAsync(Stream stream, Type type, object obj = null, object parent = null)
        {
            return await DeserializeAsync(new BinaryReader(stream), type, obj, parent);
        }
        public static async Task<T> DeserializeAsync<T>(Stream stream, object obj = null, object parent = null)
        {
            return (T)await DeserializeAsync(new BinaryReader(stream), typeof(T), obj, parent);
        }

        public static async Task<T> DeserializeAsync<T>(BinaryReader reader, object obj = null, object parent = null)
        {
            return (T)await DeserializeAsync(reader, typeof(T), obj, parent);
        }

        /// <summary>
        /// Reads one value per parameter of mi, in parameter order, matching the sequence written
        /// by Serialize(writer, params object[]). For a method taking (int, Vector3), it reads the
        /// int and then three floats.
        /// </summary>
        public static object[] Deserialize(BinaryReader reader, MethodInfo mi)
        {
            Type[] arg_types = JReflection.GetMethodParameterTypes(mi);

            object[] args = new object[arg_types.Length];
            for (int i = 0; i < args.Length; ++i)
            {
                args[i] = Deserialize(reader, arg_types[i], null, null);
            }
            return args;
        }

        public static object[] Deserialize(Stream stream, MethodInfo mi)
        {
            return Deserialize(new BinaryReader(stream), mi);
        }
        /// <summary>
        /// Layout: state flag, creation method as Int32, type name, object name, position,
        /// rotation, a bool telling whether a JEntity is present, the entity's asset name when it
        /// is, then the array of eligible MonoBehaviours. deserializeGameObjectAsync reads these in
        /// the same order.
        /// </summary>
        private static bool serializeGameObject(BinaryWriter writer, object value, Type class_type)
        {
            // A null GameObject writes only the NullPointer flag.
            var state_falg = value == null ? eSerializeClassStateFlags.NullPointer : eSerializeClassStateFlags.Normal;
            Serialize(writer, state_falg);
            if (value == null)
            {
                return false;
            }

            var go = value as GameObject;
            var ent  = go.GetComponent<JEntity>();
            // Objects without a JEntity are recorded as NewInstance.
            var create_method = eSerializeCreateMethod.NewInstance;
            if (ent != null)
                create_method = ent.SerializeCreateMethod;
            writer.Write((int)create_method);
            writer.Write(class_type.ToString());
            writer.Write(go.name);
            Serialize(writer, go.transform.position);
            Serialize(writer, go.transform.rotation);
            writer.Write(ent != null);
            if (ent != null)
                writer.Write(ent.AssetName);
            // Only components whose type carries JSerializable and not JNonSerialized are kept;
            // Transform and other components that are not MonoBehaviours are not written.
            var scripts = go.GetComponents<MonoBehaviour>().Where(com =>
                com.GetType().HasAttribute<JSerializable>() && !com.GetType().HasAttribute<JNonSerialized>()).ToArray();
            // Passing MonoBehaviour[] sends the array through the collection branch: a count, then
            // each component under its own runtime type through serializeClassCommon.
            Serialize(writer, scripts, typeof(MonoBehaviour[]));
            return true;
        }

        private static async Task<object> deserializeGameObjectAsync(BinaryReader reader, Type class_type, object obj, object parent)
        {
            // Nothing else follows a NullPointer flag, so returning here keeps the reader aligned.
            if (Deserialize<eSerializeClassStateFlags>(reader) == eSerializeClassStateFlags.NullPointer)
            {
                return null;
            }

            var create_method = (eSerializeCreateMethod)reader.ReadInt32();
            // Consumes the type name that serializeGameObject wrote, so the reads that follow line
            // up.
            var err = reader.ReadString();
            var name = reader.ReadString();
            GameObject go = null;
            // Only NewInstance creates the object here; for ActorAsset it is created below, once
            // the asset name is known.
            if(create_method == eSerializeCreateMethod.NewInstance)
                go = new GameObject(name);
            var position = (Vector3)await DeserializeAsync(reader, typeof(Vector3));
            var rotation = (Quaternion)await DeserializeAsync(reader, typeof(Quaternion));
            // This is the JEntity-present bool written by serializeGameObject; the asset name
            // follows only when it is true.
            bool has_name = reader.ReadBoolean();
            if (has_name)
            {
                var asset_name = reader.ReadString();
                if (create_method == eSerializeCreateMethod.ActorAsset)
                {
                    // A network client instantiates the addressable asset at the stored pose,
                    // under parent when parent is a Transform; otherwise an empty GameObject with
                    // the stored name is made. This await is where the synchronous Deserialize
                    // wrappers can throw.
                    if (JEngineBase.IsNetClient)
                        go = await JAssetManager.InstantiateAsync(eAssetType.AddressableAsset, asset_name, position, rotation, parent as Transform, false);
                    else
                        go = new GameObject(name);
                }
                // Applies the stored name to whichever object was produced.
                go.name = name;
            }
            if (null == go)
                return null;
            obj = go;

            // Components are read with go as parent, so CreateInstance obtains each MonoBehaviour
            // on this object before its members are filled in.
            await DeserializeAsync(reader, typeof(MonoBehaviour[]), null, go);
            // The pose is applied after the components are restored, so these stored values are
            // the final ones.
            go.transform.position = position;
            go.transform.rotation = rotation;
            return obj;
        }

        /// <summary>
        /// Writes the state flag and class type even for null, so deserializeClassCommon can always
        /// read both before it checks the flag; members and the OnSerialized call follow only for
        /// non-null objects.
        /// </summary>
        private static void serializeClassCommon(BinaryWriter writer, object obj, Type class_type)
        {
            var state_falg = obj == null ? eSerializeClassStateFlags.NullPointer : eSerializeClassStateFlags.Normal;
            Serialize(writer, state_falg);
            //serialized class type
            Serialize(writer, class_type);
            if (obj == null)
            {
                return;
            }
            //serialized fields and properties
            SerializeFieldsProperties(writer, obj);
            // Invokes a method named OnSerialized on the object through JReflection, after all its
            // members are written.
            JReflection.InvokeMethod(obj, "OnSerialized");
        }

        private static object deserializeClassCommon(BinaryReader reader, object obj, object parent)
        {
            // Accepts any stored class, since every type is assignable to object.
            return deserializeClassCommon(reader, typeof(object), obj, parent);
        }

        private static object deserializeClassCommon(BinaryReader reader, Type expected_type, object obj, object parent)
        {
            //deserialized class type
            var state_falg = Deserialize<eSerializeClassStateFlags>(reader);
            // The type is read before the null check because the writer emits it in both cases; a
            // null field of class Foo still costs a flag and the string naming Foo.
            Type class_type = JUtil.GetType(Deserialize<string>(reader));
            //null class
            if (state_falg == eSerializeClassStateFlags.NullPointer)
            {
                return null;
            }
            //the stored type must match the requested type
            if (class_type == null || !expected_type.IsAssignableFrom(class_type))
            {
                throw new InvalidDataException("[FastDeserialize] Unexpected class type.");
            }
            //create a new instance
            if (obj == null)
            {
                // A supplied obj is filled in place, which LoadFromFileAsync relies on; otherwise
                // CreateInstance builds the stored concrete type, using parent for components.
                obj = CreateInstance(class_type, parent);
            }
            // When CreateInstance yields null, as for a MonoBehaviour with no GameObject parent,
            // no member data is read and null is returned.
            if (obj != null)
            {
                //deserialize fields and properties
                DeserializeFieldsProperties(reader, class_type, obj);
                // OnDeserialized receives the reader, positioned just after the object's members.
                JReflection.InvokeMethod(obj, "OnDeserialized", new object[] { reader });
            }
            return obj;
        }

        /// <summary>
        /// 序列化所有字段和属性
        /// </summary>
        private static void SerializeFieldsProperties(BinaryWriter writer, object obj)
        {
            // Class-level JSerializable flags set the default; without that attribute, only
            // members marked JSerializeField are written.
            var attr_serialize = obj.GetType().
                GetCustomAttributes().FirstOrDefault(attr => attr is JSerializable) as JSerializable;
            bool all_fields = false;
            bool all_properties = false;
            if (attr_serialize != null)
            {
                all_fields = attr_serialize.HasFlag(eSerializeFlags.AllFields);
                all_properties = attr_serialize.HasFlag(eSerializeFlags.AllProperties);
            }
            // Fields go first, then properties, and DeserializeFieldsProperties visits them in the
            // same way. Since the stream holds no names, both sides must enumerate the same
            // members in the same sequence.
            JReflection.FindAllFields(obj).ForEach(mi =>
            {
                bool conv_go = false;
                if (NeedSerialize(obj, mi, all_fields, out conv_go))
                    SerializeClassMember(writer, obj, mi, conv_go, mi.FieldType);
            });
            JReflection.FindAllProperties(obj).ForEach(mi =>
            {
                bool conv_go = false;
                if (NeedSerialize(obj, mi, all_properties, out conv_go))
                    SerializeClassMember(writer, obj, mi, conv_go, mi.PropertyType);
            });
        }

        /// <summary>
        /// Decides for one member: it starts from the class-wide default, then the first
        /// JNonSerialized or JSerializeField attribute found overrides it. A JSerializeField field
        /// in a class without AllFields is written, and a JNonSerialized property is skipped even
        /// under AllProperties.
        /// </summary>
        private static bool NeedSerialize(object obj, MemberInfo mi, bool all_members, out bool conv_go)
        {
            bool result = all_members;
            conv_go = false;
            foreach (var attr in mi.GetCustomAttributes())
            {
                if (attr is JNonSerialized)
                {
                    result = false;
                    break;
                }
                else if (attr is JSerializeField)
                {
                    result = true;
                    break;
                }
            }
            // Component-typed members are flagged to travel as their GameObject rather than as the
            // component object.
            if (result && typeof(Component).IsAssignableFrom(mi.GetMemberType()))
                conv_go = true;
            return result;
        }

        private static void SerializeClassMember(BinaryWriter writer, object obj, MemberInfo mi, bool conv_go, Type type)
        {
            if (conv_go)
            {
                // Writes the component's whole GameObject, or a null GameObject entry when the
                // member is empty.
                var data = mi.GetValue(obj) as Component;
                if (null != data)
                    Serialize(writer, data.gameObject, typeof(GameObject));
                else
                    Serialize(writer, null, typeof(GameObject));
                return;
            }
            var val = mi.GetValue(obj);
            if (null != val)//用子类反射，防止类型不一致
                type = val.GetType();
            Serialize(writer, val, type);
        }

        /// <summary>
        /// 反序列化所有字段和属性
        /// </summary>
        private static void DeserializeFieldsProperties(BinaryReader reader, Type class_type, object obj)
        {
            // The class-wide defaults come from the stored type's JSerializable attribute.
            var attr_serialize = class_type.
                GetCustomAttributes().FirstOrDefault(attr => attr is JSerializable) as JSerializable;
            bool all_fields = attr_serialize != null && attr_serialize.HasFlag(eSerializeFlags.AllFields);
            bool all_properties = attr_serialize != null && attr_serialize.HasFlag(eSerializeFlags.AllProperties);
            //所有属性和字段，只是判断是否需要，顺序并不重要。
            JReflection.FindAllFields(obj).ForEach(mi =>
            {
                bool conv_go = false;
                if (NeedSerialize(obj, mi, all_fields, out conv_go))
                {
                    // Each member is read with its declared type and assigned at once, replacing
                    // any value the object already held.
                    var value = DeserializeClassMember(reader, obj, mi, conv_go, mi.FieldType);
                    mi.SetValue(obj, value);
                }
            });
            JReflection.FindAllProperties(obj).ForEach(fi =>
            {
                bool conv_go = false;
                if (NeedSerialize(obj, fi, all_properties, out conv_go))
                {
                    var value = DeserializeClassMember(reader, obj, fi, conv_go, fi.PropertyType);
                    fi.SetValue(obj, value);
                }
            });
        }

        private static object DeserializeClassMember(BinaryReader reader, object obj, MemberInfo mi, bool conv_go, Type type)
        {
            if (conv_go)
            {
                // Reads the member's GameObject. When the owning object is itself a component, the
                // restored GameObject is parented under its transform, and the component of the
                // member's declared type is then taken from it.
                var me_com = obj as Component;
                var trans = Deserialize<GameObject>(reader);
                if (null == trans)
                    return null;
                JDebug.Assert(trans != null, "");
                if (null != me_com)
                    trans.transform.parent = me_com.transform;
                return trans.GetComponent(type);
            }
            // Members that are not components go through the full dispatcher with their declared
            // type.
            return Deserialize(reader, type);
        }

        /// <summary>
        /// Picks a construction route by type: a bare GameObject named after the type; a component
        /// obtained through GetOrAddComponent when parent is a GameObject, and null otherwise; or
        /// Activator for everything else, which needs a public parameterless constructor.
        /// </summary>
        public static object CreateInstance(Type class_type, object parent)
        {
            object obj = null;
            if (typeof(GameObject) == class_type)
            {
                obj = new GameObject(class_type.Name);
            }
            else if (typeof(MonoBehaviour).IsAssignableFrom(class_type))
            {
                var go = parent as GameObject;
                if (null != go)
                    obj = go.GetOrAddComponent(class_type, false);
            }
            else
            {
                obj = Activator.CreateInstance(class_type);
            }
            return obj;
        }

        /// <summary>
        /// Returns false for types it does not handle, leaving them to the GameObject and class
        /// paths.
        /// </summary>
        private static bool serialize_NativeType(BinaryWriter writer, object value, Type class_type)
        {
            //枚举
            if (class_type.IsEnum)
            {
                // Enums travel as Int32, and the reader rebuilds them with Enum.ToObject.
                writer.Write((int)value);
                return true;
            }
            //基本数据类型
            else if (typeof(string) == class_type)
            {
                // A null string is written as an empty string, so it reads back as an empty string
                // rather than null.
                if (value == null)
                    writer.Write("");
                else
                    writer.Write((string)value);
                return true;
            }
            else if (JReflection.Write(writer, class_type, value))
            {
                return true;
            }
            else if (typeof(Type).IsAssignableFrom(class_type))
            {
                // Types are stored as a name string and resolved with JUtil.GetType when read.
                writer.Write(JUtil.TypeToString((Type)value));
                return true;
            }
            //基本Unit数据类型(非class类型)
            else if (typeof(Vector3) == class_type)
            {
                // Twelve bytes: x, y and z as 4-byte floats.
                Vector3 v = (Vector3)value;
                writer.Write(v.x);
                writer.Write(v.y);
                writer.Write(v.z);
                return true;
            }
            else if (typeof(Quaternion) == class_type)
            {
                // Sixteen bytes in x, y, z, w order, the same order the Quaternion constructor
                // takes when reading.
                Quaternion q = (Quaternion)value;
                writer.Write(q.x);
                writer.Write(q.y);
                writer.Write(q.z);
                writer.Write(q.w);
                return true;
            }
            //字典array
            else if (typeof(IDictionary).IsAssignableFrom(class_type))
            {
                // Layout: a count, read back with ReadInt32, then key and value pairs. A null
                // dictionary writes a count of 0 and so reads back as a new empty dictionary.
                var dict = value as IDictionary;
                if (null != dict)
                {
                    var count = dict.Count;
                    Serialize(writer, count);
                    // Keys use the declared key type. Non-null values use their runtime type, and
                    // null values use the declared value type, so a null still has a type to be
                    // written under; for example, a Derived value in a Dictionary<string, Base>
                    // records Derived's name in its class entry.
                    Type[] ags = (dict.GetType()).GenericTypeArguments;
                    foreach (DictionaryEntry kvp in dict)
                    {
                        Serialize(writer, kvp.Key, ags[0]);
                        Serialize(writer, kvp.Value, kvp.Value == null ? ags[1] : null);
                    }
                }
                else
                {
                    Serialize(writer, 0);
                }
                return true;
            }
            //集合
            else if (typeof(ICollection).IsAssignableFrom(class_type))
            {
                // Any ICollection, arrays included, is written as a count and then its elements.
                // Elements use their runtime type, and null elements fall back to the element type
                // from JUtil.GetCollectionType.
                var list = value as ICollection;
                if (null != list)
                {
                    var count = list.Count;
                    Serialize(writer, count);
                    foreach (var val in list)
                    {
                        Serialize(writer, val, val == null ? JUtil.GetCollectionType(class_type) : null);
                    }
                }
                else
                {
                    Serialize(writer, 0);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns null for types it does not handle, and DeserializeAsync then tries the
        /// GameObject and class paths. obj and parent are passed down to each element, which is how
        /// the components in a GameObject's array reach their owner.
        /// </summary>
        public static async Task<object> deserializeAsync_NativeType(BinaryReader reader, Type type, object obj, object parent)
        {
            if (type.IsEnum)//枚举
            {
                return Enum.ToObject(type, reader.ReadInt32());
            }
            else if (JReflection.ReadMethods.TryGetValue(type, out var mi))//普通类型
            {
                // The stored method is invoked on the reader with no arguments.
                return mi.Invoke(reader, null);
            }
            else if (typeof(Type).IsAssignableFrom(type))
            {
                return JUtil.GetType(reader.ReadString());
            }
            else if (typeof(Vector3) == type)
            {
                return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            }
            else if (typeof(Quaternion) == type)
            {
                return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            }
            else if (typeof(IDictionary).IsAssignableFrom(type))//字典
            {
                int count = reader.ReadInt32();
                // The dictionary is built with its parameterless constructor before the count is
                // checked, so a count of zero yields an empty dictionary rather than null.
                var dict = Activator.CreateInstance(type) as IDictionary;
                if (count <= 0)
                    return dict;
                Type key_type = type.GenericTypeArguments[0];
                Type data_type = type.GenericTypeArguments[1];
                for (int i = 0; i < count; ++i)
                {
                    var key = await DeserializeAsync(reader, key_type, obj, parent);
                    var value = await DeserializeAsync(reader, data_type, obj, parent);
                    dict.Add(key, value);
                }
                return dict;
            }
            else if (type.IsArray)
            {
                int count = reader.ReadInt32();
                // Creates an array of exactly count elements and fills it by index; a count of 3
                // for MonoBehaviour[] reads three class entries.
                var array = Activator.CreateInstance(type, count) as IList;
                if (count <= 0)
                    return array;
                Type data_type = type.GetElementType();
                for (int i = 0; i < count; ++i)
                {
                    var value = await DeserializeAsync(reader, data_type, obj, parent);
                    array[i] = value;
                }
                return array;
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                int count = reader.ReadInt32();
                // Other IList types are created empty and grown with Add, using the element type
                // from JUtil.GetCollectionType.
                var array = Activator.CreateInstance(type) as IList;
                if (count <= 0)
                    return array;
                Type data_type = JUtil.GetCollectionType(type);
                for (int i = 0; i < count; ++i)
                {
                    var value = await DeserializeAsync(reader, data_type, obj, parent);
                    array.Add(value);
                }
                return array;
            }
            else if (typeof(ISet< >).IsAssignableFrom(type))
            {
                int count = reader.ReadInt32();
                if (count <= 0)
                    return null;
                Type element_type = type.GenericTypeArguments[0];
                var set_o = Activator.CreateInstance(type);
                for (int i = 0; i < count; ++i)
                {
                    var element = await DeserializeAsync(reader, element_type, obj, parent);
                    JReflection.InvokeMethod(set_o, "Add", new object[] { element });
                }
                return set_o;
            }
            return null;
        }

        #region 以文件为单位的异步读写
        /// <summary>
        /// 从文件加载对象(指定对象)
        /// </summary>
        public static async Task<object> LoadFromFileAsync(string full_path, object obj, Type class_type)
        {
            // Needs obj or class_type; the type defaults to obj's runtime type. A missing file is
            // logged and yields null.
            if (obj == null && null == class_type)
            {
                JLogger.WriteFormat("[LoadFromFile] The value and type are null.");
                return null;
            }

            if (class_type == null)
            {
                class_type = obj.GetType();
            }

            if (!JFile.Exists(full_path))
            {
                JLogger.WriteFormat("[ERROR] JObject::LoadFromFile()-File Not Found.{0}", full_path);
                return null;
            }

            using (var file = JFile.OpenBinary(full_path, true))
            {
                if (obj == null)//create a new object
                {
                    obj = await DeserializeAsync(file.BinaryReader, class_type);
                }
                else if (obj.GetType().IsClass)
                {
                    deserializeClassCommon(file.BinaryReader, class_type, obj, null);
                }
                else//自定义struct
                {
                    // A value type cannot be filled in place, so a new boxed value is read and
                    // returned in place of the one passed.
                    obj = await DeserializeAsync(file.BinaryReader, class_type);
                }

                if (obj == null)
                {
                    JLogger.WriteFormat("[ERROR] JObject::LoadFromFile()-Deserialize Failed.{0}", full_path);
                    return null;
                }

                return obj;
            }
        }

        public static async Task<object> LoadFromFileAsync(string full_path, object obj)
        {
            return await LoadFromFileAsync(full_path, obj, null);
        }

        public static async Task<object> LoadFromFileAsync(string full_path, Type type)
        {
            return await LoadFromFileAsync(full_path, null, type);
        }

        public static async Task<T> LoadFromFileAsync<T>(string full_path) where T : class
        {
            return await LoadFromFileAsync(full_path, null, typeof(T)) as T;
        }
        public static async Task SaveToFileAsync(string full_path, object obj)
        {
            // A null object writes no file; otherwise the object is serialized in memory first and
            // the bytes are then written out.
            if (obj == null)
            {
                return;
            }

            byte[] buffer = SerializeToMemory(obj);
            await JFile.WriteAllBytesAsync(full_path, buffer, true);
        }

        /// <summary>
        /// 把一个对象序列化到内存中，然后返回一个新的数组
        /// </summary>
        public static byte[] SerializeToMemory(object obj)
        {
            // Returns null for null input; otherwise returns the bytes Serialize produces using
            // obj's runtime type.
            if (obj == null)
                return null;
            using (var ms = new MemoryStream())
            {
                Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads T from the whole buffer through the synchronous path, so it throws if any step has
        /// to await.
        /// </summary>
        public static T DeserializeFromMemory<T>(byte[] buffer)
        {
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                return Deserialize<T>(ms);
            }
        }
        #endregion
    }

    /// <summary>
    /// Class-level attribute whose flags choose whether all fields and/or all properties are
    /// serialized by default; serializeGameObject also requires it on a component's type before it
    /// writes that component.
    /// </summary>
    public class JSerializable : Attribute
    {
        public float Version = 1f;
        public bool Deprecated = false;
        public int Flags = 0;
        public JSerializable(params eSerializeFlags[] flags)
        {
            foreach (var flag in flags)
            {
                // Flags are OR-ed, so passing AllFields and AllProperties sets both bits.
                Flags |= (int)flag;
            }
        }
        public bool HasFlag(eSerializeFlags flag)
        {
            // True when any bit of flag is set in Flags.
            return (Flags & (int)flag) != 0;
        }
    }
    /// <summary>
    /// Member-level attribute that forces a field or property to be written even when the class has
    /// no All flags; its own flags are not read in this file.
    /// </summary>
    public class JSerializeField : Attribute
    {
        public int Flags = 0;
        public JSerializeField(params eSerializeFlags[] flags)
        {
            foreach (var flag in flags)
            {
                Flags |= (int)flag;
            }
        }
        public bool HasFlag(eSerializeFlags flag)
        {
            return (Flags & (int)flag) != 0;
        }
    }

    /// <summary>
    /// Marker that excludes a member from serialization, overriding class-wide flags, and keeps a
    /// component type out of a GameObject's written component list.
    /// </summary>
    public class JNonSerialized : Attribute { }
}
