using System;

/// <summary>
/// String helpers of the C9 code: GetToken reads one part of a delimited value such as
/// "Effect,Sound,SoundNormal" or "DamageState Normal"; callers use it as an extension method or
/// as StringExtensions.GetToken(text, i).
/// </summary>
public static class StringExtensions
{
    private static readonly char[] xTokenSeparators = { ',', ';', '|', ' ', '\t' };

    /// <summary>
    /// True for null or "" (the same test as the text.IsEmpty() extension method).
    /// </summary>
    public static bool IsEmpty(string text)
    {
        return string.IsNullOrEmpty(text);
    }

    /// <summary>
    /// The index-th non-empty part of text split at ',', ';', '|', spaces or tabs, trimmed; ""
    /// when text is null or has fewer parts.
    /// </summary>
    public static string GetToken(this string text, int index)
    {
        if (null == text || index < 0)
        {
            return "";
        }
        var tokens = text.Split(xTokenSeparators, StringSplitOptions.RemoveEmptyEntries);
        return index < tokens.Length ? tokens[index].Trim() : "";
    }
}
