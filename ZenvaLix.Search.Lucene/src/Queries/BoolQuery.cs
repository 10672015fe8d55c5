/*
 * A term query that matches a boolean field against its ToString text, "True" or "False", and
 * keeps the field name for later inspection.
 */
using Lucene.Net.Index;
using Lucene.Net.Search;

namespace ZenvaLix.Search.Lucene.Queries
{
    public class BoolQuery : TermQuery
    {
        public BoolQuery(string fieldName, bool fieldValue)
            : base(new Term(fieldName, fieldValue.ToString()))
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }
    }
}
