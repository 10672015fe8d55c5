/*
 * Partial query that adds an unsigned Slop, so a negative slop cannot be stored.
 */
namespace ZenvaLix.Search.Queries.Partial
{
    public class PartialFullTextQuery : PartialQuery
    {
        public uint Slop { get; set; }
    }
}
