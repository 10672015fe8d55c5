/*
 * Immutable sort description of a prefix, a field name and a direction. Its default value has null
 * Prefix and FieldName.
 */
namespace ZenvaLix.Search.Queries
{
    public readonly struct Sorting
    {
        public string Prefix { get; }
        public string FieldName { get; }
        public SortDirection Direction { get; }

        public Sorting(string prefix, string fieldName, SortDirection direction)
        {
            Prefix = prefix;
            FieldName = fieldName;
            Direction = direction;
        }
    }
}
