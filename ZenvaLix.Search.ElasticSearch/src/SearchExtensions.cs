using System;

namespace ZenvaLix.Search.ElasticSearch
{
    public static class SearchExtensions
    {
        /// <summary>
        /// A facet key names one key of a dictionary field, as "UnitPrices.EUR 15 %": the part before the first dot is the
        /// field, which is the nested path of the key. Any other name is its own field.
        /// </summary>
        public static (bool IsFacetKey, string FieldName) DecomposeFacetKey(this string key)
        {
            var dot = key.IndexOf('.');
            return dot < 0 ? (false, key) : (true, key.Substring(0, dot));
        }

        public static bool IsExcluded(this IFieldDefinition self)
        {
            return (self.Options & IndexOptions.Exclude) != 0;
        }

        /// <summary>
        /// True when a value of the given type, or of the type a Nullable of it wraps, can be held by this type.
        /// </summary>
        public static bool TypeOrNullableIsAssignableFrom(this Type self, Type type)
        {
            return self.IsAssignableFrom(Nullable.GetUnderlyingType(type) ?? type);
        }
    }
}
