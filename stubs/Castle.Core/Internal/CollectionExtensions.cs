// Stand-in for Castle.Core's Castle.Core.Internal.CollectionExtensions (the served versions no longer have ForEach): the loop the parts call.
using System;
using System.Collections.Generic;

namespace Castle.Core.Internal
{
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }
    }
}
