using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Zensator
{
    /// <summary>
    /// Reflection helpers for RPC dispatch, variable replication and JFastSerialization. Members
    /// are found on the whole class hierarchy, private ones of base classes included, and method
    /// lookups are cached per type and name.
    /// </summary>
    public class JReflection
    {
        private const BindingFlags xInstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const BindingFlags xDeclaredMembers = xInstanceMembers | BindingFlags.Static | BindingFlags.DeclaredOnly;

        private static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> _methods = new ConcurrentDictionary<(Type, string), MethodInfo[]>();

        #region Primitive read and write
        /// <summary>
        /// BinaryReader methods that read each type JReflection.Write writes, called as
        /// <c>method.Invoke(reader, null)</c>.
        /// </summary>
        public static readonly Dictionary<Type, MethodInfo> ReadMethods = new Dictionary<Type, MethodInfo>
        {
            { typeof(bool),    readMethod(nameof(BinaryReader.ReadBoolean)) },
            { typeof(byte),    readMethod(nameof(BinaryReader.ReadByte)) },
            { typeof(sbyte),   readMethod(nameof(BinaryReader.ReadSByte)) },
            { typeof(char),    readMethod(nameof(BinaryReader.ReadChar)) },
            { typeof(short),   readMethod(nameof(BinaryReader.ReadInt16)) },
            { typeof(ushort),  readMethod(nameof(BinaryReader.ReadUInt16)) },
            { typeof(int),     readMethod(nameof(BinaryReader.ReadInt32)) },
            { typeof(uint),    readMethod(nameof(BinaryReader.ReadUInt32)) },
            { typeof(long),    readMethod(nameof(BinaryReader.ReadInt64)) },
            { typeof(ulong),   readMethod(nameof(BinaryReader.ReadUInt64)) },
            { typeof(float),   readMethod(nameof(BinaryReader.ReadSingle)) },
            { typeof(double),  readMethod(nameof(BinaryReader.ReadDouble)) },
            { typeof(decimal), readMethod(nameof(BinaryReader.ReadDecimal)) },
            { typeof(string),  readMethod(nameof(BinaryReader.ReadString)) },
        };

        private static readonly Dictionary<Type, Action<BinaryWriter, object>> _writeMethods = new Dictionary<Type, Action<BinaryWriter, object>>
        {
            { typeof(bool),    (w, v) => w.Write((bool)v) },
            { typeof(byte),    (w, v) => w.Write((byte)v) },
            { typeof(sbyte),   (w, v) => w.Write((sbyte)v) },
            { typeof(char),    (w, v) => w.Write((char)v) },
            { typeof(short),   (w, v) => w.Write((short)v) },
            { typeof(ushort),  (w, v) => w.Write((ushort)v) },
            { typeof(int),     (w, v) => w.Write((int)v) },
            { typeof(uint),    (w, v) => w.Write((uint)v) },
            { typeof(long),    (w, v) => w.Write((long)v) },
            { typeof(ulong),   (w, v) => w.Write((ulong)v) },
            { typeof(float),   (w, v) => w.Write((float)v) },
            { typeof(double),  (w, v) => w.Write((double)v) },
            { typeof(decimal), (w, v) => w.Write((decimal)v) },
            { typeof(string),  (w, v) => w.Write((string)v ?? "") },
        };

        private static MethodInfo readMethod(string name)
        {
            return typeof(BinaryReader).GetMethod(name, Type.EmptyTypes);
        }

        /// <summary>
        /// Writes value if type is one of the primitive types in ReadMethods and returns true;
        /// returns false and writes nothing for any other type. A null value of a primitive type
        /// is written as the type's default.
        /// </summary>
        public static bool Write(BinaryWriter writer, Type type, object value)
        {
            if (null == type || !_writeMethods.TryGetValue(type, out var write))
            {
                return false;
            }
            if (null == value && type.IsValueType)
            {
                value = Activator.CreateInstance(type);
            }
            write(writer, value);
            return true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The first method of the name, looking from the type down to its base classes. With
        /// overloads the first declared wins.
        /// </summary>
        public static MethodInfo FindMethod(Type type, string methodName)
        {
            return findMethods(type, methodName).FirstOrDefault();
        }

        public static bool HasMethod(Type type, string methodName)
        {
            return null != FindMethod(type, methodName);
        }

        /// <summary>
        /// Calls the named method on obj and returns its result, or null when obj has no method of
        /// that name whose parameters take the arguments (so optional hooks such as OnSerialized
        /// may be left out). An exception thrown by the method comes out as itself.
        /// </summary>
        public static object InvokeMethod(object obj, string methodName, params object[] args)
        {
            if (null == obj)
            {
                return null;
            }
            args = args ?? new object[0];
            var method = findMethods(obj.GetType(), methodName).FirstOrDefault(m => acceptsArguments(m, args));
            if (null == method)
            {
                return null;
            }
            try
            {
                return method.Invoke(method.IsStatic ? null : obj, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        public static Type[] GetMethodParameterTypes(MethodInfo method)
        {
            return method.GetParameters().Select(p => p.ParameterType).ToArray();
        }

        private static MethodInfo[] findMethods(Type type, string methodName)
        {
            if (null == type || null == methodName)
            {
                return new MethodInfo[0];
            }
            return _methods.GetOrAdd((type, methodName), key =>
                hierarchy(key.Item1).SelectMany(t => t.GetMethods(xDeclaredMembers))
                    .Where(m => m.Name == key.Item2 && !m.IsGenericMethodDefinition)
                    .ToArray());
        }

        private static bool acceptsArguments(MethodInfo method, object[] args)
        {
            var parameters = method.GetParameters();
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; ++i)
            {
                var type = parameters[i].ParameterType;
                if (null == args[i] ? (type.IsValueType && Nullable.GetUnderlyingType(type) == null) : !type.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Fields and properties
        /// <summary>
        /// Instance fields of obj's type: its own, public or not, and the public and protected ones
        /// it inherits (the same set Type.GetFields returns for instance members).
        /// </summary>
        public static FieldInfo[] FindAllFields(object obj)
        {
            return obj.GetType().GetFields(xInstanceMembers);
        }

        /// <summary>
        /// Instance properties of obj's type that can be both read and written and take no index.
        /// </summary>
        public static PropertyInfo[] FindAllProperties(object obj)
        {
            return obj.GetType().GetProperties(xInstanceMembers)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .ToArray();
        }

        /// <summary>
        /// Static members of obj's type and its bases (obj may also be the Type itself), limited to
        /// the member kinds asked for.
        /// </summary>
        public static IEnumerable<MemberInfo> FindAllStaticMembers(object obj, bool fields, bool properties, bool methods)
        {
            var type = obj as Type ?? obj.GetType();
            return hierarchy(type)
                .SelectMany(t => t.GetMembers(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => (fields && m is FieldInfo) || (properties && m is PropertyInfo) || (methods && m is MethodInfo));
        }

        /// <summary>
        /// The value of the named field of obj, or defaultValue when there is no such field.
        /// </summary>
        public static object GetFieldValue2(object obj, string fieldName, object defaultValue)
        {
            var field = findField(obj, fieldName);
            return null == field ? defaultValue : field.GetValue(field.IsStatic ? null : obj);
        }

        /// <summary>
        /// The value of the named property of obj, or defaultValue when there is no readable one.
        /// </summary>
        public static object GetPropertyValue2(object obj, string propertyName, object defaultValue)
        {
            var property = findProperty(obj, propertyName);
            return null == property || !property.CanRead ? defaultValue : property.GetValue(obj);
        }

        /// <summary>
        /// Sets the named field of obj. Returns false when there is no such field.
        /// </summary>
        public static bool SetFieldValue(object obj, string fieldName, object value)
        {
            var field = findField(obj, fieldName);
            if (null == field)
            {
                return false;
            }
            field.SetValue(field.IsStatic ? null : obj, ConvertValue(value, field.FieldType));
            return true;
        }

        /// <summary>
        /// Sets the named property of obj. Returns false when there is no writable one.
        /// </summary>
        public static bool SetPropertyValue(object obj, string propertyName, object value)
        {
            var property = findProperty(obj, propertyName);
            if (null == property || !property.CanWrite)
            {
                return false;
            }
            property.SetValue(obj, ConvertValue(value, property.PropertyType));
            return true;
        }

        /// <summary>
        /// Brings a value read back from a stream to the member's type: an enum may arrive as its
        /// number, and a number of another width as a boxed primitive.
        /// </summary>
        internal static object ConvertValue(object value, Type type)
        {
            if (null == value || type.IsInstanceOfType(value))
            {
                return value;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
            {
                return Enum.ToObject(target, value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                return Convert.ChangeType(value, target);
            }
            return value;
        }

        private static FieldInfo findField(object obj, string name)
        {
            if (null == obj || null == name)
            {
                return null;
            }
            return hierarchy(obj.GetType()).Select(t => t.GetField(name, xDeclaredMembers)).FirstOrDefault(f => f != null);
        }

        private static PropertyInfo findProperty(object obj, string name)
        {
            if (null == obj || null == name)
            {
                return null;
            }
            return hierarchy(obj.GetType())
                .SelectMany(t => t.GetProperties(xDeclaredMembers))
                .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
        }
        #endregion

        private static IEnumerable<Type> hierarchy(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                yield return t;
            }
        }
    }
}
