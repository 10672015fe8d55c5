using Lucene.Net.Index;

namespace ZenvaLix.Search.Lucene.Extensions
{
    /// <summary>
    /// The numeric value of a stored field, or 0 when the field holds none.
    /// </summary>
    public static class IndexableFieldExtensions
    {
        public static int GetInt32ValueOrDefault(this IIndexableField field) => field?.GetInt32Value() ?? 0;

        public static long GetInt64ValueOrDefault(this IIndexableField field) => field?.GetInt64Value() ?? 0;

        public static float GetSingleValueOrDefault(this IIndexableField field) => field?.GetSingleValue() ?? 0;

        public static double GetDoubleValueOrDefault(this IIndexableField field) => field?.GetDoubleValue() ?? 0;
    }
}
