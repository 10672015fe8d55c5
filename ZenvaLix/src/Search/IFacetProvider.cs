/*
 * Declares two facet steps: merging facets into a faceted query as a typed IQueryable, and reading
 * the facets back from one.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
    public interface IFacetProvider
    {
        IQueryable<T> CombineQueryAndFacets<T>(IFacetedQueryable query, IEnumerable<Facet> facets);
        IEnumerable<Facet> GetFacets<T>(IFacetedQueryable<T> facetedQueryable);
    }
}
