/*
 * Term query whose string value is stored as Term, plus a settable Slop.
 */
namespace ZenvaLix.Search.Queries
{
    public class FullTextQuery : TermQuery
    {
        public FullTextQuery(string field, string value, int slop) : base(field, value)
        {
            Slop = slop;
        }

        public int Slop { get; set; }
    }
}
