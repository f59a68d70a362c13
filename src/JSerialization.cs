using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Zensator
{
    /// <summary>
    /// Binary format of simple net messages (JNetMessage.MakeSimple, FS2C_... replies), read back
    /// with Deserialize&lt;T&gt; in the order written. The reader names the type it expects:
    /// - primitives and strings are written as BinaryWriter writes them (null string as ""), so a
    ///   string can also be read with BinaryReader.ReadString; enums as their number, DateTime as
    ///   DateTime.ToBinary, Type as its name;
    /// - a struct is its instance fields in declaration order;
    /// - any other object starts with a byte, 0 for null, else 1 and the object's own type name,
    ///   so a subclass comes back as itself when its base type is asked for. Then: arrays and
    ///   collections their count and elements, dictionaries their count and key/value pairs,
    ///   ISerializable objects what they write themselves, other classes their public fields and
    ///   public settable properties (the members JUtil.ToJson writes), skipping [NonSerialized]
    ///   fields and [JNonSerialized] members. Unity objects and delegates cannot travel and are
    ///   written as null.
    /// </summary>
    public class JSerialization
    {
        /// <summary>
        /// Object graphs nested deeper than this are taken for a reference cycle.
        /// </summary>
        private const int xMaxDepth = 64;

        private static readonly ConcurrentDictionary<Type, MemberInfo[]> _members = new ConcurrentDictionary<Type, MemberInfo[]>();

        public static void Serialize(BinaryWriter writer, object value)
        {
            write(writer, value, null == value ? typeof(object) : value.GetType(), 0);
        }

        public static T Deserialize<T>(BinaryReader reader)
        {
            return (T)read(reader, typeof(T), 0);
        }

        internal static void Serialize(BinaryWriter writer, object value, Type type)
        {
            write(writer, value, type, 0);
        }

        internal static object Deserialize(BinaryReader reader, Type type)
        {
            return read(reader, type, 0);
        }

        #region Write
        private static void write(BinaryWriter writer, object value, Type type, int depth)
        {
            if (depth > xMaxDepth)
            {
                throw new InvalidDataException("[JSerialization] Object graph too deep (reference cycle?): " + type);
            }
            var underlying = Nullable.GetUnderlyingType(type);
            if (null != underlying)
            {
                writer.Write(null != value);
                if (null != value)
                {
                    write(writer, value, underlying, depth);
                }
            }
            else if (type.IsEnum)
            {
                var number = Enum.GetUnderlyingType(type);
                JReflection.Write(writer, number, Convert.ChangeType(value, number));
            }
            else if (JReflection.Write(writer, type, value))
            {
            }
            else if (type == typeof(DateTime))
            {
                writer.Write(((DateTime)value).ToBinary());
            }
            else if (typeof(Type).IsAssignableFrom(type))
            {
                writer.Write(JUtil.TypeToString(value as Type));
            }
            else if (type.IsValueType)
            {
                writeMembers(writer, value, type, depth);
            }
            else
            {
                writeObject(writer, value, depth);
            }
        }

        private static void writeObject(BinaryWriter writer, object value, int depth)
        {
            if (null == value || value is UnityEngine.Object || value is Delegate)
            {
                writer.Write((byte)0);
                return;
            }
            var type = value.GetType();
            writer.Write((byte)1);
            writer.Write(JUtil.TypeToString(type));

            if (value is ISerializable serializable)
            {
                serializable.Serialize(new JTargetSerializer(writer));
            }
            else if (type.IsArray)
            {
                var array = (Array)value;
                var elementType = type.GetElementType();
                writer.Write(array.Length);
                foreach (var element in array)
                {
                    write(writer, element, elementType, depth + 1);
                }
            }
            else if (value is IDictionary dictionary)
            {
                var (keyType, valueType) = dictionaryTypes(type);
                writer.Write(dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                {
                    write(writer, entry.Key, keyType, depth + 1);
                    write(writer, entry.Value, valueType, depth + 1);
                }
            }
            else if (isCollection(type))
            {
                var elementType = JUtil.GetCollectionType(type);
                var elements = ((IEnumerable)value).Cast<object>().ToList();
                writer.Write(elements.Count);
                foreach (var element in elements)
                {
                    write(writer, element, elementType, depth + 1);
                }
            }
            else
            {
                writeMembers(writer, value, type, depth);
            }
        }

        private static void writeMembers(BinaryWriter writer, object value, Type type, int depth)
        {
            foreach (var member in members(type))
            {
                write(writer, member.GetValue(value), member.GetMemberType(), depth + 1);
            }
        }
        #endregion

        #region Read
        private static object read(BinaryReader reader, Type type, int depth)
        {
            if (depth > xMaxDepth)
            {
                throw new InvalidDataException("[JSerialization] Object graph too deep: " + type);
            }
            var underlying = Nullable.GetUnderlyingType(type);
            if (null != underlying)
            {
                return reader.ReadBoolean() ? read(reader, underlying, depth) : null;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, JReflection.ReadMethods[Enum.GetUnderlyingType(type)].Invoke(reader, null));
            }
            if (JReflection.ReadMethods.TryGetValue(type, out var readMethod))
            {
                return readMethod.Invoke(reader, null);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.FromBinary(reader.ReadInt64());
            }
            if (typeof(Type).IsAssignableFrom(type))
            {
                return JUtil.GetType(reader.ReadString());
            }
            if (type.IsValueType)
            {
                return readMembers(reader, createInstance(type), type, depth);
            }
            return readObject(reader, type, depth);
        }

        private static object readObject(BinaryReader reader, Type expectedType, int depth)
        {
            if (reader.ReadByte() == 0)
            {
                return null;
            }
            var typeName = reader.ReadString();
            var type = JUtil.GetType(typeName);
            if (null == type || !expectedType.IsAssignableFrom(type))
            {
                throw new InvalidDataException("[JSerialization] Type " + typeName + " where " + expectedType + " was expected.");
            }

            if (typeof(ISerializable).IsAssignableFrom(type))
            {
                var serializable = (ISerializable)createInstance(type);
                serializable.Deserialize(new JTargetDeserializer(reader));
                return serializable;
            }
            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                var array = Array.CreateInstance(elementType, reader.ReadInt32());
                for (int i = 0; i < array.Length; ++i)
                {
                    array.SetValue(read(reader, elementType, depth + 1), i);
                }
                return array;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var (keyType, valueType) = dictionaryTypes(type);
                var dictionary = (IDictionary)createInstance(type);
                int count = reader.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    var key = read(reader, keyType, depth + 1);
                    dictionary[key] = read(reader, valueType, depth + 1);
                }
                return dictionary;
            }
            if (isCollection(type))
            {
                var elementType = JUtil.GetCollectionType(type);
                var collection = createInstance(type);
                var add = type.GetMethod("Add", new[] { elementType });
                int count = reader.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    add.Invoke(collection, new[] { read(reader, elementType, depth + 1) });
                }
                return collection;
            }
            return readMembers(reader, createInstance(type), type, depth);
        }

        private static object readMembers(BinaryReader reader, object obj, Type type, int depth)
        {
            foreach (var member in members(type))
            {
                member.SetValue(obj, read(reader, member.GetMemberType(), depth + 1));
            }
            return obj;
        }
        #endregion

        /// <summary>
        /// The members a value of the type is made of: every instance field of a struct; the public
        /// fields and public settable properties of a class. Fields come before properties.
        /// </summary>
        private static MemberInfo[] members(Type type)
        {
            return _members.GetOrAdd(type, t =>
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | (t.IsValueType ? BindingFlags.NonPublic : 0);
                var fields = t.GetFields(flags)
                    .Where(f => !f.IsNotSerialized && !f.IsDefined(typeof(JNonSerialized), true))
                    .OrderBy(f => f.MetadataToken);
                var properties = t.IsValueType
                    ? Enumerable.Empty<PropertyInfo>()
                    : t.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                                    && !p.IsDefined(typeof(JNonSerialized), true))
                        .OrderBy(p => p.MetadataToken);
                return fields.Cast<MemberInfo>().Concat(properties).ToArray();
            });
        }

        /// <summary>
        /// Collections written as a list of elements: anything with Add(element) that is not a
        /// dictionary (List&lt;T&gt;, HashSet&lt;T&gt;, ...).
        /// </summary>
        private static bool isCollection(Type type)
        {
            return typeof(IEnumerable).IsAssignableFrom(type)
                   && null != type.GetMethod("Add", new[] { JUtil.GetCollectionType(type) });
        }

        private static (Type, Type) dictionaryTypes(Type type)
        {
            var generic = type.GetInterfaces().Concat(new[] { type })
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return null == generic
                ? (typeof(object), typeof(object))
                : (generic.GetGenericArguments()[0], generic.GetGenericArguments()[1]);
        }

        /// <summary>
        /// Uses the parameterless constructor (public or not) when there is one, so field
        /// initializers run; otherwise an empty object whose members the stream then fills.
        /// </summary>
        private static object createInstance(Type type)
        {
            if (type.IsValueType || null != type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null))
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
