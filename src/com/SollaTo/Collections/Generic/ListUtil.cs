namespace com.SollaTo.Collections.Generic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ListUtil
    {
        /// <summary>
        /// The item after current, wrapping around; the first one when current is not in the list.
        /// </summary>
        public static T NextOrLoop<T>(T current, IList<T> list)
        {
            // IndexOf gives -1 for a missing item, so the index is 0. Example: 3 items, current at
            // 2 gives (2 + 1) % 3 = 0. An empty list throws DivideByZeroException.
            return list[(list.IndexOf(current) + 1) % list.Count];
        }

        /// <summary>
        /// The item before current, wrapping around.
        /// </summary>
        public static T PreviousOrLoop<T>(T current, IList<T> list)
        {
            // Adding Count keeps the left side from going negative. Example: 3 items, current at 0
            // gives 2. A missing item gives Count - 2. An empty list throws.
            return list[(list.IndexOf(current) - 1 + list.Count) % list.Count];
        }

        /// <summary>
        /// Each item through format (ToString when null), joined by separator, between prefix and suffix.
        /// </summary>
        public static string FormatArray<T>(this IEnumerable<T> items, Func<T, string> format, string separator,
            string prefix = "", string suffix = "")
        {
            // A null item with no format throws NullReferenceException.
            return prefix + string.Join(separator, items.Select(item => format == null ? item.ToString() : format(item))) + suffix;
        }

        public static void Shuffle<T>(this IList<T> list)
        {
            // Fisher–Yates: the int Range excludes its max, so j is from 0 to i inclusive and each
            // order is equally likely.
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = UnityEngine.Random.Range(0, i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        /// <summary>
        /// A random item, or default when the list is empty.
        /// </summary>
        public static T RandomElement<T>(this IList<T> list)
        {
            // The int Range excludes Count, so the index is always valid.
            return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Count distinct items in random order (all of them when count reaches the list's size).
        /// </summary>
        public static List<T> RandomElements<T>(this IList<T> list, int count)
        {
            // Shuffles a copy, so the caller's list keeps its order. Take stops at the end, and a
            // count of 0 or less gives an empty list.
            var copy = new List<T>(list);
            copy.Shuffle();
            return copy.Take(count).ToList();
        }
    }
}
