/*
 * Implements deindexing for product definition fields and holds the facet deindexer passed to its
 * constructor.
 */
using ZenvaLix.Search.Facets;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Search.Indexers.DefinitionIndexers
{
    public class ProductDefinitionDeindexer : IDeindexer<ProductDefinitionField>
    {
        private readonly IDeindexer<Facet> _facetDeindexer;

        public ProductDefinitionDeindexer(IDeindexer<Facet> facetDeindexer)
        {
            _facetDeindexer = facetDeindexer;
        }

        public void Deindex(ProductDefinitionField subjects)
        {
        }
    }
}
