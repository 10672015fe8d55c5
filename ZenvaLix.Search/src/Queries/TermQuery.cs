/*
 * Query pairing a field with a term of any object type, fixed at construction, at default boost.
 */
namespace ZenvaLix.Search.Queries
{
    public class TermQuery : Query
    {
        public object Term { get; }

        public TermQuery(string field, object term) : base(field)
        {
            Term = term;
        }
    }
}
