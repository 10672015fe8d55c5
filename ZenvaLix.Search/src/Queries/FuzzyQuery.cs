/*
 * Term query that stores a field, a term and a settable MaxEdits count.
 */
namespace ZenvaLix.Search.Queries
{
    public class FuzzyQuery : TermQuery
    {
        public int MaxEdits { get; set; }

        public FuzzyQuery(string field, string term, int maxEdits) : base(field, term)
        {
            MaxEdits = maxEdits;
        }
    }
}
