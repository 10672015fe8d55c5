using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search.Extensions
{
    public static class FacetExtensions
    {
        /// <summary>
        /// Throws if two facets share a name, and on a facet whose FacetValues is null.
        /// </summary>
        public static FacetDictionary ToFacetDictionary(this IEnumerable<Facet> facets)
        {
            var dictionary = new FacetDictionary();
            foreach (var facet in facets)
            {
                // The values are a lazy Select over the facet's list, so later changes to that
                // list show through.
                dictionary.Add(facet.Name, facet.FacetValues.Select(f => f.Value));
            }

            return dictionary;
        }
    }
}
