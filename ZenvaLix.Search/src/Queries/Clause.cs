/*
 * Pairs a query with an Occur flag; both stay settable, so a clause can be changed in place.
 */
namespace ZenvaLix.Search.Queries
{
    public class Clause
    {
        public Clause(Query query, Occur occur)
        {
            Occur = occur;
            Query = query;
        }

        public virtual Occur Occur { get; set; }
        public virtual Query Query { get; set; }
    }
}
