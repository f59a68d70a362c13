/*
 * Stores values under two keys through nested dictionaries; the outer indexer creates and stores
 * an empty inner dictionary for a missing key, so reads through it never miss.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }

            base.TryGetValue(key, out var dictionary);
            return dictionary;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        // Unlike the indexer, a missing outer key adds nothing here.
        base.TryGetValue(key1, out var dictionary);
        if (dictionary == null)
        {
            return false;
        }

        return dictionary.ContainsKey(key2);
    }
}
