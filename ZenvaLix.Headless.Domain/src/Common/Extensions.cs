using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ZenvaLix.Headless.Common.Extensions
{
    /// <summary>
    /// String, sequence and exception helpers shared by the Headless parts.
    /// </summary>
    public static class CommonExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        public static Task<T[]> WhenAll<T>(this IEnumerable<Task<T>> tasks) => Task.WhenAll(tasks);

        public static IReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dictionary) =>
            new ReadOnlyDictionary<TKey, TValue>(dictionary);

        public static string Join(this IEnumerable<string> values, string separator) => string.Join(separator, values);

        /// <summary>"InvalidClient" becomes "invalid_client".</summary>
        public static string ToUnderscore(this string value) =>
            Regex.Replace(value, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();

        /// <summary>The exception itself or the first of its inner exceptions that is a T, or null.</summary>
        public static T FindException<T>(this Exception exception) where T : Exception
        {
            if (exception is AggregateException aggregate)
                return aggregate.InnerExceptions.Select(e => e.FindException<T>()).FirstOrDefault(e => e != null);
            for (; exception != null; exception = exception.InnerException)
                if (exception is T found)
                    return found;
            return null;
        }
    }
}
