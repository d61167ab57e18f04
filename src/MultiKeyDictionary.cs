/*
 * Two-level dictionary. Reading an outer key through the indexer adds an empty inner dictionary
 * when the key is missing, so plain lookups add entries. The two-key ContainsKey checks without
 * adding anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key)) this.Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> ret;
            this.TryGetValue(key, out ret);
            return ret;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> ret;
        this.TryGetValue(key1, out ret);
        if (ret == null) return false;
        return ret.ContainsKey(key2);
    }
}
