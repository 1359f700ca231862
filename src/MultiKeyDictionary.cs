/*
 * A dictionary of inner dictionaries, addressed as d[key1][key2].
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading a missing outer key adds an empty inner dictionary, so a lookup can raise Count.
    /// This hiding indexer applies only through this type, not through a base Dictionary reference.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> dictionary;
            TryGetValue(key, out dictionary);

            return dictionary;
        }
    }

    /// <summary>
    /// Checks both keys without creating an inner dictionary.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> dictionary;
        TryGetValue(key1, out dictionary);

        if (dictionary == null) return false;

        return dictionary.ContainsKey(key2);
    }
}
