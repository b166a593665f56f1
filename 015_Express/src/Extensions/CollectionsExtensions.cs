/*
 * Keeps the first item for each key the selector returns, in the order the keys first appear in
 * the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Express.Extensions
{
    public static class CollectionsExtensions
    {
        public static IEnumerable<T> DistinctBy<T>(this IEnumerable<T> list, Func<T, object> propertySelector)
            => list.GroupBy(propertySelector).Select(x => x.First());
    }
}
