/*
 * Treats a facet as a range facet when it either asks for automatically computed ranges or already
 * carries at least one manually defined range; both can hold at once.
 */
using System.Linq;

namespace ZenvaLix.Search.Extensions
{
    public static class FacetDefinitionExtensions
    {
        public static bool IsRangeFacet(this IFacetDefinition facet)
        {
            return IsAutomaticRangeFacet(facet) || IsManualRangeFacet(facet);
        }

        public static bool IsAutomaticRangeFacet(this IFacetDefinition facet)
        {
            return facet.AutomaticRanges;
        }

        public static bool IsManualRangeFacet(this IFacetDefinition facet)
        {
            return facet.Ranges.Any();
        }
    }
}
