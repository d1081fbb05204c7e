namespace com.SollaTo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public static class DictionaryUtil
    {
        /// <summary>
        /// True when the counts match and every key of d2 exists in d1 with a value equal by
        /// object.Equals, which also takes null values. Equal counts make this one-way key check
        /// enough.
        /// </summary>
        public static bool CompareDictionaries<TKey, TValue>(Dictionary<TKey, TValue> d1, Dictionary<TKey, TValue> d2)
        {
            if (d1.Count != d2.Count)
            {
                return false;
            }
            foreach (var key in d2.Keys.ToArray())
            {
                if (!d1.ContainsKey(key))
                {
                    return false;
                }
                if (!Equals(d1[key], d2[key]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
