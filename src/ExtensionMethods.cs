using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Newtonsoft.Json;
using UnityEngine;
using Zensator;

/// <summary>
/// Extension methods of the engine, in the global namespace so that every file sees them (the
/// web classes also import it with <c>using static ExtensionMethods;</c>).
/// </summary>
public static class ExtensionMethods
{
    #region Collections and strings
    /// <summary>
    /// Runs action on each element, in order.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// One element picked at random (JUtil.RandomRange), or default when there is none.
    /// </summary>
    public static T Random<T>(this IEnumerable<T> source)
    {
        var list = source as IList<T> ?? new List<T>(source);
        return list.Count == 0 ? default : list[JUtil.RandomRange(0, list.Count)];
    }

    /// <summary>
    /// Removes the key if present; true when something was removed.
    /// </summary>
    public static bool TryRemove<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.Remove(key);
    }

    /// <summary>
    /// Index of the first element that matches, or -1 (also for a null array).
    /// </summary>
    public static int FindIndex<T>(this T[] array, Predicate<T> match)
    {
        return null == array ? -1 : Array.FindIndex(array, match);
    }

    /// <summary>
    /// The element at index, or default when the array is null or the index is out of range.
    /// </summary>
    public static T Get<T>(this T[] array, int index)
    {
        return null == array || index < 0 || index >= array.Length ? default : array[index];
    }

    public static bool IsNullOrEmpty<T>(this T[] array)
    {
        return null == array || array.Length == 0;
    }

    /// <summary>
    /// True for null or "".
    /// </summary>
    public static bool IsEmpty(this string text)
    {
        return string.IsNullOrEmpty(text);
    }
    #endregion

    #region Reflection
    /// <summary>
    /// True when the type, or a base type, carries the attribute.
    /// </summary>
    public static bool HasAttribute<T>(this Type type) where T : Attribute
    {
        return type.IsDefined(typeof(T), true);
    }

    /// <summary>
    /// Type of a field or property, return type of a method, handler type of an event; null for
    /// other members.
    /// </summary>
    public static Type GetMemberType(this MemberInfo member)
    {
        switch (member)
        {
            case FieldInfo field: return field.FieldType;
            case PropertyInfo property: return property.PropertyType;
            case MethodInfo method: return method.ReturnType;
            case EventInfo ev: return ev.EventHandlerType;
            default: return null;
        }
    }

    /// <summary>
    /// Value of a field or property of obj.
    /// </summary>
    public static object GetValue(this MemberInfo member, object obj)
    {
        switch (member)
        {
            case FieldInfo field: return field.GetValue(obj);
            case PropertyInfo property: return property.GetValue(obj);
            default: throw new ArgumentException("[GetValue] Not a field or property: " + member.Name);
        }
    }

    /// <summary>
    /// Sets a field or property of obj.
    /// </summary>
    public static void SetValue(this MemberInfo member, object obj, object value)
    {
        switch (member)
        {
            case FieldInfo field: field.SetValue(obj, value); break;
            case PropertyInfo property: property.SetValue(obj, value); break;
            default: throw new ArgumentException("[SetValue] Not a field or property: " + member.Name);
        }
    }

    /// <summary>
    /// True when obj is a T (see JUtil.IsSameType).
    /// </summary>
    public static bool IsSameType<T>(this object obj)
    {
        return null != obj && JUtil.IsSameType(typeof(T), obj.GetType());
    }
    #endregion

    #region Frames
    /// <summary>
    /// Seconds taken by this many frames at frameRate frames per second.
    /// </summary>
    public static float FrameToTime(this int frame, float frameRate = JUtil.DefaultFrameRate)
    {
        return JUtil.FrameToTime(frame, frameRate);
    }

    /// <summary>
    /// Frames (with fraction) that fit in this many seconds at frameRate frames per second.
    /// </summary>
    public static float TimeToFrame(this float time, float frameRate = JUtil.DefaultFrameRate)
    {
        return time * frameRate;
    }
    #endregion

    #region Animator (base layer)
    /// <summary>
    /// Jumps the named state to normalizedTime (0 start, 1 end).
    /// </summary>
    public static void SetAnimationTime(this Animator animator, string stateName, float normalizedTime)
    {
        animator.Play(stateName, -1, normalizedTime);
    }

    /// <summary>
    /// Name of the clip whose state is playing on the base layer, or "" when none is known.
    /// </summary>
    public static string GetCurrentAnimationName(this Animator animator)
    {
        var controller = animator.runtimeAnimatorController;
        if (null == controller)
        {
            return "";
        }
        var state = animator.GetCurrentAnimatorStateInfo(0);
        foreach (var clip in controller.animationClips)
        {
            if (state.IsName(clip.name))
            {
                return clip.name;
            }
        }
        return "";
    }

    /// <summary>
    /// Length in seconds of the state playing on the base layer.
    /// </summary>
    public static float GetAnimationDuration(this Animator animator)
    {
        return animator.GetCurrentAnimatorStateInfo(0).length;
    }

    /// <summary>
    /// Seconds played of the current base-layer state, counting every loop played.
    /// </summary>
    public static float GetAnimationTime(this Animator animator)
    {
        var state = animator.GetCurrentAnimatorStateInfo(0);
        return state.normalizedTime * state.length;
    }

    /// <summary>
    /// Normalized time of the current base-layer state: 1 per pass, past 1 once it has looped.
    /// </summary>
    public static float GetAnimationNormalTime(this Animator animator)
    {
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }
    #endregion

    /// <summary>
    /// See JUtil.DestroyAllChildren.
    /// </summary>
    public static void DestroyAllChildren(this Transform parent)
    {
        JUtil.DestroyAllChildren(parent);
    }

    /// <summary>
    /// See JUtil.ResetTransform.
    /// </summary>
    public static void ResetTransform(this Transform transform, bool scale = true)
    {
        JUtil.ResetTransform(transform, scale);
    }

    /// <summary>
    /// The UI rectangle of the GameObject (its RectTransform), or null when it has none.
    /// </summary>
    public static RectTransform GetRectTransform(this GameObject gameObject)
    {
        return gameObject.GetComponent<RectTransform>();
    }

    #region Dictionaries and lists
    /// <summary>
    /// The value stored under key, or defaultValue when there is none.
    /// </summary>
    public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
    {
        return dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
    }

    /// <summary>
    /// The value stored under key; a new TValue is stored and returned when there is none.
    /// </summary>
    public static TValue GetOrNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
    {
        if (!dictionary.TryGetValue(key, out TValue value))
        {
            value = new TValue();
            dictionary.Add(key, value);
        }
        return value;
    }

    /// <summary>
    /// Stores value under key, adding or replacing.
    /// </summary>
    public static void SetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    /// <summary>
    /// Cuts the list to count items, or fills it up to count with fill.
    /// </summary>
    public static void Resize<T>(this List<T> list, int count, T fill = default)
    {
        if (count < list.Count)
        {
            list.RemoveRange(count, list.Count - count);
        }
        else
        {
            while (list.Count < count)
            {
                list.Add(fill);
            }
        }
    }

    /// <summary>
    /// Adds item unless the list holds it already; true when it was added.
    /// </summary>
    public static bool AddUnique<T>(this List<T> list, T item)
    {
        if (list.Contains(item))
        {
            return false;
        }
        list.Add(item);
        return true;
    }

    /// <summary>
    /// Puts item in place of the first entry that matches, or adds it when none matches; true
    /// when it was added.
    /// </summary>
    public static bool AddUnique<T>(this List<T> list, T item, Predicate<T> match)
    {
        int index = list.FindIndex(match);
        if (index >= 0)
        {
            list[index] = item;
            return false;
        }
        list.Add(item);
        return true;
    }

    /// <summary>
    /// The item at index, or default when the list is null or the index is out of range.
    /// </summary>
    public static T Get<T>(this IList<T> list, int index)
    {
        return null == list || index < 0 || index >= list.Count ? default : list[index];
    }

    public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
    {
        return null == collection || collection.Count == 0;
    }
    #endregion

    #region Xml
    /// <summary>
    /// The attribute's text, or "" when the node has no such attribute (or is null).
    /// </summary>
    public static string GetAttr(this XmlNode node, string name)
    {
        return node?.Attributes?[name]?.Value ?? "";
    }

    /// <summary>
    /// Sets value to the attribute's text; false (value unchanged) when there is no such attribute.
    /// </summary>
    public static bool GetAttr(this XmlNode node, string name, ref string value)
    {
        var attribute = node?.Attributes?[name];
        if (null == attribute)
        {
            return false;
        }
        value = attribute.Value;
        return true;
    }

    public static bool HasAttribute(this XmlNode node, string name)
    {
        return null != node?.Attributes?[name];
    }

    /// <summary>
    /// The attribute as a whole number ("12", or "12.7" cut to 12); defaultValue when it is
    /// missing or no number.
    /// </summary>
    public static int GetAttrInt(this XmlNode node, string name, int defaultValue = 0)
    {
        int value = defaultValue;
        node.GetAttrInt(name, ref value);
        return value;
    }

    public static bool GetAttrInt(this XmlNode node, string name, ref int value)
    {
        string text = node.GetAttr(name).Trim();
        if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
        {
            value = number;
            return true;
        }
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float real))
        {
            value = (int)real;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The attribute as a number (invariant culture); defaultValue when it is missing or no number.
    /// </summary>
    public static float GetAttrFloat(this XmlNode node, string name, float defaultValue = 0f)
    {
        float value = defaultValue;
        node.GetAttrFloat(name, ref value);
        return value;
    }

    public static bool GetAttrFloat(this XmlNode node, string name, ref float value)
    {
        if (float.TryParse(node.GetAttr(name).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
        {
            value = number;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The attribute as a flag: "true"/"false" in any case, or a number (nonzero is true);
    /// defaultValue when it is missing or neither.
    /// </summary>
    public static bool GetAttrBool(this XmlNode node, string name, bool defaultValue = false)
    {
        bool value = defaultValue;
        node.GetAttrBool(name, ref value);
        return value;
    }

    public static bool GetAttrBool(this XmlNode node, string name, ref bool value)
    {
        string text = node.GetAttr(name).Trim();
        if (bool.TryParse(text, out bool flag))
        {
            value = flag;
            return true;
        }
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
        {
            value = number != 0f;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The attribute as "x,y,z" (or separated by spaces or ';'); a missing component is 0.
    /// defaultValue when the attribute is missing or holds no number.
    /// </summary>
    public static Vector3 GetAttrVector3(this XmlNode node, string name, Vector3 defaultValue = default)
    {
        Vector3 value = defaultValue;
        node.GetAttrVector3(name, ref value);
        return value;
    }

    public static bool GetAttrVector3(this XmlNode node, string name, ref Vector3 value)
    {
        var parts = node.GetAttr(name).Split(new[] { ',', ' ', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        var axes = new float[3];
        int count = 0;
        for (int i = 0; i < parts.Length && i < 3; ++i)
        {
            if (float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out axes[i]))
            {
                ++count;
            }
        }
        if (count == 0)
        {
            return false;
        }
        value = new Vector3(axes[0], axes[1], axes[2]);
        return true;
    }

    /// <summary>
    /// The node's own text (its text children, not its child elements' text), trimmed; "" for null.
    /// </summary>
    public static string GetNodeValue(this XmlNode node)
    {
        string text = "";
        if (null != node)
        {
            foreach (XmlNode child in node.ChildNodes)
                if (child is XmlText || child is XmlCDataSection) text += child.Value;
        }
        return text.Trim();
    }

    /// <summary>
    /// The text of the first child element named name, "" when there is none.
    /// </summary>
    public static string GetNodeValue(this XmlNode node, string name)
    {
        return node.GetChild(name).GetNodeValue();
    }

    /// <summary>
    /// The first child element named name, or null.
    /// </summary>
    public static XmlNode GetChild(this XmlNode node, string name)
    {
        return node?.SelectSingleNode(name);
    }

    /// <summary>
    /// The child elements named name (an empty list when there are none).
    /// </summary>
    public static XmlNodeList GetChilds(this XmlNode node, string name)
    {
        return node.SelectNodes(name);
    }
    #endregion

    #region Vector3, binary, json, components
    /// <summary>
    /// The vector turned about the world Y axis by degrees (a heading, as RotationY).
    /// </summary>
    public static Vector3 RotateY(this Vector3 v, float degrees)
    {
        return Quaternion.Euler(0f, degrees, 0f) * v;
    }

    /// <summary>
    /// The vector turned about the world X axis by radians (a pitch, as the C9 callers compute it).
    /// </summary>
    public static Vector3 RotateX(this Vector3 v, float radians)
    {
        return Quaternion.Euler(radians * Mathf.Rad2Deg, 0f, 0f) * v;
    }

    /// <summary>
    /// The vector turned about the world Z axis by radians.
    /// </summary>
    public static Vector3 RotateZ(this Vector3 v, float radians)
    {
        return Quaternion.Euler(0f, 0f, radians * Mathf.Rad2Deg) * v;
    }

    public static float Distance(this Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b);
    }

    /// <summary>
    /// Reflects the vector in place off a surface with this normal (the C9 vector's Reflect).
    /// </summary>
    public static void Reflect(this ref Vector3 v, Vector3 normal)
    {
        v = Vector3.Reflect(v, normal);
    }

    /// <summary>
    /// The rotation of these Euler angles in degrees.
    /// </summary>
    public static Quaternion ToQuaternion(this Vector3 eulerAngles)
    {
        return Quaternion.Euler(eulerAngles);
    }

    public static Vector3 ReadVector3(this BinaryReader reader)
    {
        float x = reader.ReadSingle();
        float y = reader.ReadSingle();
        float z = reader.ReadSingle();
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// x, y and z as three floats (read back with ReadVector3).
    /// </summary>
    public static void Write(this BinaryWriter writer, Vector3 v)
    {
        writer.Write(v.x);
        writer.Write(v.y);
        writer.Write(v.z);
    }

    /// <summary>
    /// The next value in the JSerialization format (JSerialization.Deserialize).
    /// </summary>
    public static T Deserialize<T>(this BinaryReader reader)
    {
        return JSerialization.Deserialize<T>(reader);
    }

    /// <summary>
    /// value in the JSerialization format (JSerialization.Serialize).
    /// </summary>
    public static void Serialize(this BinaryWriter writer, object value)
    {
        JSerialization.Serialize(writer, value);
    }

    /// <summary>
    /// Reads json (JSON text, or an object that is written to JSON first) as an object shaped
    /// like anonymousTypeObject, e.g. json.FromJsonAnonymousType(new { LoginID = "" }).
    /// Names match ignoring case; absent members keep the shape's values' defaults.
    /// </summary>
    public static T FromJsonAnonymousType<T>(this object json, T anonymousTypeObject)
    {
        string text = json as string ?? JUtil.ToJson(json);
        return JsonConvert.DeserializeAnonymousType(text, anonymousTypeObject);
    }

    /// <summary>
    /// True when the layer (an index 0 to 31) is one of the mask's layers.
    /// </summary>
    public static bool Contains(this LayerMask mask, int layer)
    {
        return (mask.value & (1 << layer)) != 0;
    }

    /// <summary>
    /// The first component of the GameObject that is a T (a class or an interface), or null.
    /// </summary>
    public static T GetComponentForType<T>(this GameObject gameObject) where T : class
    {
        return gameObject.GetComponent(typeof(T)) as T;
    }
    #endregion
}
