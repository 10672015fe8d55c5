/*
 * Builds and combines dictionaries: ToDictionary copies key/value pairs into a new dictionary,
 * Merge returns a new one without touching its inputs, and Append adds into the existing source in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Extensions;

namespace ZenvaLix.Search.Extensions
{
    public static class ImmutableDictionaryExtensions
    {
        public static Dictionary<T1, T2> ToDictionary<T1, T2>(this IEnumerable<KeyValuePair<T1, T2>> pairs)
        {
            return pairs.ToDictionary(x => x.Key, x => x.Value);
        }

        public static Dictionary<T1, T2> Merge<T1, T2>(this Dictionary<T1, T2> source, Dictionary<T1, T2> other)
        {
            return other
                .Concat(source)
                .DistinctBy(x => x.Key)
                .ToDictionary();
        }

        public static void Append<T1, T2>(this Dictionary<T1, T2> source, Dictionary<T1, T2> other)
        {
            // Uses Dictionary.Add, so a key already present in source throws ArgumentException;
            // pairs added before that key remain.
            other.ForEach(kvp => source.Add(kvp.Key, kvp.Value));
        }

        public static void Append<T1, T2>(this Dictionary<T1, T2> source, IEnumerable<KeyValuePair<T1, T2>> other)
        {
            other.ForEach(kvp => source.Add(kvp.Key, kvp.Value));
        }
    }
}
