/*
 * Copies an object graph into a binary stream and rebuilds it. Serialize writes the magic string,
 * then a Writer walks the graph, giving each new reference object and each new type the next
 * number in order of first appearance. Deserialize checks the magic, then a Reader keeps lists
 * that it fills in the same order, so a stored number is simply an index into them. This works
 * only while Writer and Reader register objects and types at matching points, which the comments
 * below note. The shared helpers in Types decide, for both sides, which fields exist and whether a
 * type is written inline, as a collection or field by field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Zensator.Game
{
    /// <summary>
    /// Object graph dump in the manner of the runtime's binary formatter: it keeps every instance
    /// field that is not [NonSerialized] (public or not) and objects referenced twice come back
    /// shared, so Deserialize gives a deep copy of what Serialize was given. Used for the binary
    /// table file (.jbt) of JDataInfoManager and for JObjectGroup.Clone.
    /// - Stream: "JNS1", then the root object.
    /// - Values of primitive, string, enum, DateTime or struct fields are written in place
    ///   (a struct as its fields). Everything else starts with a byte: 0 null, 1 an object
    ///   written before (its int number), 2 a new object: its type, then arrays their rank,
    ///   lengths and elements, dictionaries their count and pairs, lists their count and items,
    ///   other objects their fields.
    /// - A type is written once as its assembly-qualified name, later as its number. Each object's
    ///   fields go with their names and are matched by name when read: a field added since the
    ///   data was written keeps its initial value, a field that no longer exists makes the data
    ///   unreadable (write it again).
    /// - Unity objects (GameObjects, components, assets) and delegates cannot be copied this way
    ///   and are written as null.
    /// </summary>
    public static class JNewSerialization
    {
        private const string xMagic = "JNS1";

        private const byte xNull = 0;
        private const byte xReference = 1;
        private const byte xObject = 2;

        public static void Serialize(BinaryWriter writer, object root)
        {
            // BinaryWriter.Write(string) writes a length prefix before the characters, so
            // ReadString in Deserialize reads back exactly these four characters.
            writer.Write(xMagic);
            new Writer(writer).WriteObject(root);
        }

        /// <summary>
        /// A new object graph read from what Serialize wrote.
        /// </summary>
        public static object Deserialize(BinaryReader reader)
        {
            // Any other leading string, or a stream that is too short, fails here before any
            // object is created.
            if (reader.ReadString() != xMagic)
            {
                throw new InvalidDataException("[JNewSerialization] Not a serialized object graph");
            }
            // A fresh Reader has empty object and type lists, so numbers from one Serialize call
            // are only ever resolved within the matching Deserialize call.
            return new Reader(reader).ReadObject();
        }

        #region Types
        /// <summary>
        /// The stored fields of a type, base class first, in declaration order.
        /// </summary>
        private static FieldInfo[] getFields(Type type)
        {
            // Each entry holds the fields declared by one class in the hierarchy. The walk starts
            // at the most derived class and stops before object, or before ValueType for a struct.
            var levels = new List<FieldInfo[]>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                // DeclaredOnly keeps a private base field from being listed again at the derived
                // level. MetadataToken order follows declaration order, so Writer and Reader list
                // fields in the same order.
                levels.Add(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsLiteral)
                    .OrderBy(f => f.MetadataToken)
                    .ToArray());
            }
            // After reversing, the base class fields come first. For example, Derived : Base gives
            // Base's fields and then Derived's.
            levels.Reverse();
            return levels.SelectMany(l => l).ToArray();
        }

        private static bool isInline(Type type)
        {
            // These types go straight to the stream with no tag and no object number, both as
            // field values and when boxed in an object slot.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        private static bool isNotStored(Type type)
        {
            // The same check runs on a field's declared type (writeFields) and on an object's
            // actual type (WriteObject), so a Unity object held in a field typed object is also
            // written as null.
            return typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsPointer;
        }

        private static Type getDictionaryType(Type type)
        {
            // Base types are walked so that a class derived from Dictionary<,> is stored as a
            // dictionary and its own fields are not written.
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    return t;
                }
            }
            return null;
        }

        private static Type getListType(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                // HashSet, Queue and Stack are handled like List: a count and then the items, in
                // enumeration order.
                if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)
                    || t.GetGenericTypeDefinition() == typeof(Queue<>) || t.GetGenericTypeDefinition() == typeof(Stack<>)))
                {
                    return t;
                }
            }
            return null;
        }
        #endregion

        #region Write
        private class Writer
        {
            private readonly BinaryWriter _writer;
            /// <summary>
            /// Reference equality is used so that two distinct objects whose Equals returns true
            /// still get separate numbers, and each is rebuilt separately.
            /// </summary>
            private readonly Dictionary<object, int> _objects = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
            /// <summary>
            /// Types are compared by identity. Their numbers count up from 0 in order of first use,
            /// matching Reader._types.
            /// </summary>
            private readonly Dictionary<Type, int> _types = new Dictionary<Type, int>();

            public Writer(BinaryWriter writer)
            {
                _writer = writer;
            }

            public void WriteValue(object value, Type type)
            {
                // A Nullable<T> is written as a bool, then the value in T's form only when the
                // bool is true, with no tag byte.
                var underlying = Nullable.GetUnderlyingType(type);
                if (underlying != null)
                {
                    _writer.Write(value != null);
                    if (value != null)
                    {
                        WriteValue(value, underlying);
                    }
                }
                else if (isInline(type))
                {
                    writeInline(value, type);
                }
                else if (type.IsValueType)
                {
                    // A struct held in a field or element is written as its fields in place. It
                    // has no tag or number, so struct copies are never shared.
                    writeFields(value, type);
                }
                else
                {
                    WriteObject(value);
                }
            }

            public void WriteObject(object value)
            {
                // Null is checked before GetType so that a null value is not dereferenced.
                // Excluded types also come back as null.
                if (value == null || isNotStored(value.GetType()))
                {
                    _writer.Write(xNull);
                    return;
                }
                // For example, if root A gets number 0 and its field B gets 1, a field of B that
                // points back to A writes tag 1 and then 0.
                if (_objects.TryGetValue(value, out int number))
                {
                    _writer.Write(xReference);
                    _writer.Write(number);
                    return;
                }

                var type = value.GetType();
                _writer.Write(xObject);
                writeType(type);
                // Strings and boxed value types are left unnumbered, so each occurrence is written
                // in full. The Reader likewise does not register them, which keeps both lists
                // aligned.
                if (!type.IsValueType && type != typeof(string))
                {
                    // The object is registered before its contents are written, so a cycle back to
                    // it becomes a reference and does not recurse without end.
                    _objects.Add(value, _objects.Count);
                }

                if (isInline(type))
                {
                    writeInline(value, type);
                }
                else if (type.IsArray)
                {
                    var array = (Array)value;
                    var elementType = type.GetElementType();
                    _writer.Write(array.Rank);
                    for (int i = 0; i < array.Rank; ++i)
                    {
                        _writer.Write(array.GetLength(i));
                    }
                    // A multi-dimensional array enumerates with the last index changing fastest.
                    // The Reader rebuilds indices in that same order.
                    foreach (var item in array)
                    {
                        WriteValue(item, elementType);
                    }
                }
                else if (typeof(Type).IsAssignableFrom(type))
                {
                    // A Type value is stored as its name, not as fields. It still takes an object
                    // number, and Reader registers it at the same point.
                    _writer.Write(((Type)value).AssemblyQualifiedName);
                }
                else if (getDictionaryType(type) is Type dictionaryType)
                {
                    var arguments = dictionaryType.GetGenericArguments();
                    var dictionary = (IDictionary)value;
                    // Only the count and the key/value pairs are written. A subclass's extra
                    // fields and any other dictionary state come from its constructor when read.
                    _writer.Write(dictionary.Count);
                    foreach (DictionaryEntry pair in dictionary)
                    {
                        WriteValue(pair.Key, arguments[0]);
                        WriteValue(pair.Value, arguments[1]);
                    }
                }
                else if (getListType(type) is Type listType)
                {
                    var elementType = listType.GetGenericArguments()[0];
                    // The items are copied first because IEnumerable has no Count, and the Stack
                    // case needs the order reversed.
                    var items = ((IEnumerable)value).Cast<object>().ToList();
                    if (listType.GetGenericTypeDefinition() == typeof(Stack<>))
                    {
                        // A Stack enumerates from the top down. Reversing gives bottom first, so
                        // pushing the items in read order rebuilds it. For example, pushes 1, 2, 3
                        // enumerate as 3, 2, 1 and are written as 1, 2, 3.
                        items.Reverse();
                    }
                    _writer.Write(items.Count);
                    foreach (var item in items)
                    {
                        WriteValue(item, elementType);
                    }
                }
                else
                {
                    writeFields(value, type);
                }
            }

            private void writeType(Type type)
            {
                if (_types.TryGetValue(type, out int number))
                {
                    _writer.Write(number);
                    return;
                }
                _types.Add(type, _types.Count);
                // -1 marks a new type and is followed by its name. Numbers 0 and up refer to a
                // type already written.
                _writer.Write(-1);
                _writer.Write(type.AssemblyQualifiedName);
            }

            private void writeFields(object value, Type type)
            {
                var fields = getFields(type);
                _writer.Write(fields.Length);
                foreach (var field in fields)
                {
                    // The key includes the declaring class, so a base class and a derived class
                    // can each have a private field with the same name.
                    _writer.Write(field.DeclaringType.Name + "." + field.Name);
                    WriteValue(isNotStored(field.FieldType) ? null : field.GetValue(value), field.FieldType);
                }
            }

            private void writeInline(object value, Type type)
            {
                if (type.IsEnum)
                {
                    // Every enum is stored as an 8-byte long, whatever its underlying type.
                    // readInline turns it back with Enum.ToObject.
                    _writer.Write(Convert.ToInt64(value));
                }
                else if (type == typeof(string))
                {
                    // The bool lets a null string be told apart from an empty string.
                    _writer.Write(value != null);
                    if (value != null)
                    {
                        _writer.Write((string)value);
                    }
                }
                else if (type == typeof(bool)) _writer.Write((bool)value);
                else if (type == typeof(byte)) _writer.Write((byte)value);
                else if (type == typeof(sbyte)) _writer.Write((sbyte)value);
                else if (type == typeof(short)) _writer.Write((short)value);
                else if (type == typeof(ushort)) _writer.Write((ushort)value);
                else if (type == typeof(int)) _writer.Write((int)value);
                else if (type == typeof(uint)) _writer.Write((uint)value);
                else if (type == typeof(long)) _writer.Write((long)value);
                else if (type == typeof(ulong)) _writer.Write((ulong)value);
                else if (type == typeof(float)) _writer.Write((float)value);
                else if (type == typeof(double)) _writer.Write((double)value);
                else if (type == typeof(decimal)) _writer.Write((decimal)value);
                else if (type == typeof(char)) _writer.Write((ushort)(char)value);
                else if (type == typeof(DateTime)) _writer.Write(((DateTime)value).ToBinary());
                else _writer.Write(Convert.ToInt64(value)); // IntPtr and the like
            }
        }
        #endregion

        #region Read
        private class Reader
        {
            private readonly BinaryReader _reader;
            /// <summary>
            /// This list is indexed by the numbers that Writer._objects assigned. Entries are added
            /// in the same order, at the same points in the stream.
            /// </summary>
            private readonly List<object> _objects = new List<object>();
            private readonly List<Type> _types = new List<Type>();

            public Reader(BinaryReader reader)
            {
                _reader = reader;
            }

            public object ReadValue(Type type)
            {
                var underlying = Nullable.GetUnderlyingType(type);
                if (underlying != null)
                {
                    // This mirrors WriteValue: a false flag means the nullable was empty, and no
                    // value bytes follow.
                    return _reader.ReadBoolean() ? ReadValue(underlying) : null;
                }
                if (isInline(type))
                {
                    return readInline(type);
                }
                if (type.IsValueType)
                {
                    // The struct is boxed by createInstance, and readFields sets fields on that
                    // box. Fields that are not in the data keep their default values.
                    return readFields(createInstance(type), type);
                }
                return ReadObject();
            }

            public object ReadObject()
            {
                byte tag = _reader.ReadByte();
                if (tag == xNull)
                {
                    return null;
                }
                if (tag == xReference)
                {
                    // The number must refer to an object that was already registered. An object is
                    // registered before its contents are read, so a back-reference inside a cycle
                    // resolves to the partly filled object.
                    return _objects[_reader.ReadInt32()];
                }
                if (tag != xObject)
                {
                    // Only tags 0, 1 and 2 are written, so any other byte means the stream is out
                    // of step or damaged.
                    throw new InvalidDataException("[JNewSerialization] Broken object graph");
                }

                var type = readType();
                if (isInline(type))
                {
                    return readInline(type);
                }
                if (type.IsArray)
                {
                    int rank = _reader.ReadInt32();
                    var lengths = new int[rank];
                    for (int i = 0; i < rank; ++i)
                    {
                        lengths[i] = _reader.ReadInt32();
                    }
                    var elementType = type.GetElementType();
                    var array = Array.CreateInstance(elementType, lengths);
                    // The array is registered after its lengths are read but before its elements,
                    // matching the point where Writer registered it.
                    _objects.Add(array);
                    var indices = new int[rank];
                    for (int n = 0; n < array.Length; ++n)
                    {
                        // elements were written in row-major order, the order foreach gives
                        int rest = n;
                        // The flat counter is split into indices, with the last dimension changing
                        // fastest. For example, with lengths [2, 3] and n = 4: d = 1 gives 4 % 3 =
                        // 1 with 1 left over, and d = 0 gives 1 % 2 = 1, so the element goes to
                        // [1, 1].
                        for (int d = rank - 1; d >= 0; --d)
                        {
                            indices[d] = rest % lengths[d];
                            rest /= lengths[d];
                        }
                        array.SetValue(ReadValue(elementType), indices);
                    }
                    return array;
                }
                if (typeof(Type).IsAssignableFrom(type))
                {
                    var value = Type.GetType(_reader.ReadString());
                    _objects.Add(value);
                    return value;
                }

                object obj = createInstance(type);
                // Value types are left unregistered, as they are on the writing side.
                if (!type.IsValueType)
                {
                    _objects.Add(obj);
                }
                if (getDictionaryType(type) is Type dictionaryType)
                {
                    var arguments = dictionaryType.GetGenericArguments();
                    var dictionary = (IDictionary)obj;
                    // The constructor may already have added entries, so the dictionary is emptied
                    // before the stored pairs are added.
                    dictionary.Clear();
                    int count = _reader.ReadInt32();
                    for (int i = 0; i < count; ++i)
                    {
                        var key = ReadValue(arguments[0]);
                        // The key is read before the value, matching the order in which they were
                        // written. The indexer means a repeated key keeps the last value.
                        dictionary[key] = ReadValue(arguments[1]);
                    }
                    return obj;
                }
                if (getListType(type) is Type listType)
                {
                    var elementType = listType.GetGenericArguments()[0];
                    // Each collection is refilled through its own insert method. Enqueue keeps the
                    // front-first order, and Push rebuilds a Stack from the bottom-first order it
                    // was written in.
                    var add = listType.GetMethod(listType.GetGenericTypeDefinition() == typeof(Queue<>) ? "Enqueue"
                        : listType.GetGenericTypeDefinition() == typeof(Stack<>) ? "Push" : "Add");
                    // This removes any items the parameterless constructor added, so the
                    // collection holds only what was stored.
                    listType.GetMethod("Clear").Invoke(obj, null);
                    int count = _reader.ReadInt32();
                    var args = new object[1];
                    for (int i = 0; i < count; ++i)
                    {
                        args[0] = ReadValue(elementType);
                        add.Invoke(obj, args);
                    }
                    return obj;
                }
                return readFields(obj, type);
            }

            private Type readType()
            {
                int number = _reader.ReadInt32();
                if (number >= 0)
                {
                    return _types[number];
                }
                string name = _reader.ReadString();
                // If the exact assembly-qualified name does not resolve, findType searches the
                // loaded assemblies by full name only.
                var type = Type.GetType(name) ?? findType(name);
                if (type == null)
                {
                    throw new InvalidDataException("[JNewSerialization] Unknown type in serialized data: " + name);
                }
                // A type is appended only when it was written by name, so its index equals the
                // number the Writer gave it.
                _types.Add(type);
                return type;
            }

            /// <summary>
            /// The type by its full name in any loaded assembly, for a file written by another
            /// build of the program.
            /// </summary>
            private static Type findType(string assemblyQualifiedName)
            {
                // The full name is the part before the first ", ". For example, "Ns.Item, Game,
                // Version=..." gives "Ns.Item".
                string fullName = assemblyQualifiedName.Split(new[] { ", " }, StringSplitOptions.None)[0];
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var type = assembly.GetType(fullName);
                    if (type != null)
                    {
                        return type;
                    }
                }
                return null;
            }

            /// <summary>
            /// A new object through its parameterless constructor, so [NonSerialized] fields keep
            /// their initial values; a type without one is created blank.
            /// </summary>
            private static object createInstance(Type type)
            {
                // Activator.CreateInstance with true also accepts a non-public parameterless
                // constructor.
                if (type.IsValueType || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
                {
                    return Activator.CreateInstance(type, true);
                }
                // GetUninitializedObject runs no constructor or field initializers, so every field
                // starts as zero or null, including [NonSerialized] ones.
                return RuntimeHelpers.GetUninitializedObject(type);
            }

            private object readFields(object obj, Type type)
            {
                // The lookup uses the same Declaring.Name key that writeFields wrote, so fields
                // are matched by name and not by position.
                var fields = getFields(type).ToDictionary(f => f.DeclaringType.Name + "." + f.Name);
                int count = _reader.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    string name = _reader.ReadString();
                    if (!fields.TryGetValue(name, out FieldInfo field))
                    {
                        throw new InvalidDataException("[JNewSerialization] " + type.Name + " has no field " + name + "; write the data again");
                    }
                    // The value is read according to the field's current declared type. A field
                    // whose type has changed since the data was written will read the wrong bytes.
                    field.SetValue(obj, ReadValue(field.FieldType));
                }
                return obj;
            }

            private object readInline(Type type)
            {
                if (type.IsEnum) return Enum.ToObject(type, _reader.ReadInt64());
                if (type == typeof(string)) return _reader.ReadBoolean() ? _reader.ReadString() : null;
                if (type == typeof(bool)) return _reader.ReadBoolean();
                if (type == typeof(byte)) return _reader.ReadByte();
                if (type == typeof(sbyte)) return _reader.ReadSByte();
                if (type == typeof(short)) return _reader.ReadInt16();
                if (type == typeof(ushort)) return _reader.ReadUInt16();
                if (type == typeof(int)) return _reader.ReadInt32();
                if (type == typeof(uint)) return _reader.ReadUInt32();
                if (type == typeof(long)) return _reader.ReadInt64();
                if (type == typeof(ulong)) return _reader.ReadUInt64();
                if (type == typeof(float)) return _reader.ReadSingle();
                if (type == typeof(double)) return _reader.ReadDouble();
                if (type == typeof(decimal)) return _reader.ReadDecimal();
                // This reads back the two-byte ushort that writeInline wrote for a char.
                if (type == typeof(char)) return (char)_reader.ReadUInt16();
                if (type == typeof(DateTime)) return DateTime.FromBinary(_reader.ReadInt64());
                return Convert.ChangeType(_reader.ReadInt64(), type);
            }
        }
        #endregion
    }
}
