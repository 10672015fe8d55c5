/*
 * A sortable queryable that also exposes its faceted search provider, its facet provider and a
 * settable facet set.
 */
using System.Linq;
using System.Collections.Generic;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
    public interface IFacetedQueryable : IOrderedQueryable
    {
        IFacetedSearch FacetedSearchQueryProvider { get; }
        IFacetProvider FacetProvider { get; }

        IEnumerable<Facet> Facets { get; set; }
    }
}
