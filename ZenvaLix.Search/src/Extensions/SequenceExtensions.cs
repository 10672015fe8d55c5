using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Extensions
{
    public static class SequenceExtensions
    {
        /// <summary>
        /// Splits the items in two: those the predicate accepts, then the rest, each in order.
        /// </summary>
        public static (IEnumerable<T>, IEnumerable<T>) Divide<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var items = source.ToList();
            return (items.Where(predicate).ToList(), items.Where(item => !predicate(item)).ToList());
        }

        /// <summary>
        /// Keeps the first item for each key, in order.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var seenKeys = new HashSet<TKey>();
            return source.Where(item => seenKeys.Add(keySelector(item)));
        }
    }
}
