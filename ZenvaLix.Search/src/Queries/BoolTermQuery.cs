/*
 * Query that carries a fixed boolean value with a field name and a boost defaulting to
 * Query.DefaultBoost.
 */
namespace ZenvaLix.Search.Queries
{
    public class BoolTermQuery : Query
    {
        public virtual bool Value { get; }

        public BoolTermQuery(string fieldName, bool value, float boost = DefaultBoost) : base(fieldName, boost)
        {
            Value = value;
        }
    }
}
