using System;
using System.Collections.Generic;
using System.Reflection;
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
    /// See JUtil.ResetTransform.
    /// </summary>
    public static void ResetTransform(this Transform transform, bool scale = true)
    {
        JUtil.ResetTransform(transform, scale);
    }
}
