/*
 * The direction in which search results are sorted.
 */
namespace ZenvaLix.Search.Queries
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
