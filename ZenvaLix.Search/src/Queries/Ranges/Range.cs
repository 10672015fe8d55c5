/*
 * Generic range storing a field name, two bounds and an inclusive flag for each end, all fixed
 * once constructed. Its boost stays at DefaultBoost because the parameterless base constructor
 * runs.
 */
namespace ZenvaLix.Search.Queries.Ranges
{
    public class Range<T> : Query
    {
        public T From { get; }
        public T To { get; }
        public bool IncludeFrom { get; }
        public bool IncludeTo { get; }

        public Range(
            string fieldName,
            T from,
            T to,
            bool includeFrom,
            bool includeTo
        )
        {
            FieldName = fieldName;
            From = from;
            To = to;
            IncludeFrom = includeFrom;
            IncludeTo = includeTo;
        }
    }
}
