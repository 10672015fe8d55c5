/*
 * Base query holding a field name and a boost. The two shorter constructors set the boost to
 * DefaultBoost, which is 1. AllDocsQuery is a wildcard query built with a null field and a null
 * term.
 */
namespace ZenvaLix.Search.Queries
{
    public class AllDocsQuery : WildcardQuery
    {
        public AllDocsQuery() : base(null, null)
        {
        }
    }

    public class Query
    {
        public float Boost { get; set; }
        public string FieldName { get; set; }

        public const float DefaultBoost = 1f;

        public Query()
        {
            Boost = DefaultBoost;
        }

        public Query(string fieldName)
        {
            FieldName = fieldName;
            Boost = DefaultBoost;
        }

        public Query(string fieldName, float boost)
        {
            FieldName = fieldName;
            Boost = boost;
        }
    }
}
