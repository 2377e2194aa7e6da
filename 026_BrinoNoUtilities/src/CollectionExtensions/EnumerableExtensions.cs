using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.CollectionExtensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The first item of each key, in the order of first appearance.
        /// </summary>
        public static IEnumerable<T> DistinctByExt<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                {
                    yield return item;
                }
            }
        }

        public static List<T> FindAllExt<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source?.Where(predicate).ToList() ?? new List<T>();
        }

        /// <summary>
        /// Runs the action on every item; a null sequence does nothing.
        /// </summary>
        public static void ForEachExt<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
            {
                return;
            }
            foreach (var item in source.ToList())
            {
                action(item);
            }
        }

        public static HashSet<T> ToHashSetExt<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer)
        {
            return new HashSet<T>(source, comparer);
        }
    }
}
