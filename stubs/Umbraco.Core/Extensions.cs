// Stand-in for Umbraco 7's extension methods in Umbraco.Core (a CMS host, not rebuilt): ForEach over a sequence,
// all properties of a type, and a conversion that reports whether it succeeded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Umbraco.Core
{
    public struct Attempt<T>
    {
        public Attempt(bool success, T result)
        {
            Success = success;
            Result = result;
        }

        public bool Success { get; private set; }

        public T Result { get; private set; }
    }

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            var list = items.ToList();
            foreach (var item in list)
            {
                action(item);
            }
            return list;
        }
    }

    public static class TypeExtensions
    {
        /// <summary>
        /// Every property the type declares or inherits, public or not (explicit interface
        /// implementations included).
        /// </summary>
        public static PropertyInfo[] GetAllProperties(this Type type)
        {
            var properties = new List<PropertyInfo>();
            for (var current = type; current != null; current = current.BaseType)
            {
                properties.AddRange(current.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly));
            }
            return properties.ToArray();
        }
    }

    public static class ObjectExtensions
    {
        public static Attempt<T> TryConvertTo<T>(this object input)
        {
            if (input is T)
            {
                return new Attempt<T>(true, (T)input);
            }

            try
            {
                return new Attempt<T>(true, (T)Convert.ChangeType(input, typeof(T)));
            }
            catch (InvalidCastException)
            {
                return new Attempt<T>(false, default(T));
            }
            catch (FormatException)
            {
                return new Attempt<T>(false, default(T));
            }
        }
    }
}
