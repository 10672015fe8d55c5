/*
 * Partial query that adds only a settable FieldName to PartialQuery.
 */
namespace ZenvaLix.Search.Queries.Partial
{
    public class PartialEnumQuery : PartialQuery
    {
        public string FieldName { get; set; }
    }
}
