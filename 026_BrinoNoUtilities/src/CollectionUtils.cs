/*
 * Provides two null-or-empty checks. The generic one uses Any, and the non-generic one asks a
 * fresh enumerator for a first element; neither reads past one item.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Utilities
{
    public static class CollectionUtils
    {
        public static bool IsNullOrEmptyIList<T>(this IEnumerable<T> list)
        {
            return list == null || !list.Any();
        }

        public static bool IsNullOrEmptyIList(this System.Collections.IEnumerable list)
        {
            return list == null || !list.GetEnumerator().MoveNext();
        }
    }
}
