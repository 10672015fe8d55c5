/*
 * Declares starting a faceted query for a given element type.
 */
namespace ZenvaLix.Search
{
    public interface IFacetedSearch
    {
        IFacetedQueryable<T> Query<T>();
    }
}
