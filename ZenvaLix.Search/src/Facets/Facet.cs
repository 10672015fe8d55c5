/*
 * One facet in a search result: name, display name, total count and per-value counts.
 */
using System.Collections.Generic;

namespace ZenvaLix.Search.Facets
{
    public class Facet
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public uint TotalCount { get; set; }
        public IList<FacetValue> FacetValues { get; set; }
    }
}
