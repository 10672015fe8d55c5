/*
 * A query that carries only a field name; its ToString text names the field it is given.
 */
using Lucene.Net.Search;

namespace ZenvaLix.Search.Lucene.Queries
{
    public class PartialEnumQuery : Query
    {
        public string FieldName { get; set; }

        public override string ToString(string field)
        {
            return "Partial Enum Query: " + field;
        }
    }
}
