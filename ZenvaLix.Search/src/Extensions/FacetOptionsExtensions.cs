/*
 * A facet counts as a range facet whenever Ranges is set, even to an empty list.
 */
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search.Extensions
{
    public static class FacetOptionsExtensions
    {
        public static bool IsRangeFacet(this FacetOptions facetOptions)
        {
            return facetOptions.Ranges != null;
        }
    }
}
