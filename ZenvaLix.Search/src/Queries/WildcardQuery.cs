/*
 * Term query built from a string term; WILDCARD_STRING exposes the asterisk for shared use.
 */
namespace ZenvaLix.Search.Queries
{
    public class WildcardQuery : TermQuery
    {
        public static string WILDCARD_STRING => "*";

        public WildcardQuery(string field, string term) : base(field, term)
        {
        }
    }
}
