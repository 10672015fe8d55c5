/*
 * A result page plus its computed facets; results and total count are passed to the ResultSet
 * base.
 */
using System.Collections.Generic;

namespace ZenvaLix.Search.Facets
{
    public class FacetResultSet<T> : ResultSet<T>
    {
        public IList<Facet> Facets { get; set; }

        public FacetResultSet(IList<T> results, uint totalCount, IList<Facet> facets ) : base(results, totalCount)
        {
            Facets = facets;
        }
    }
}
