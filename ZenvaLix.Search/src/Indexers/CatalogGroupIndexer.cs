/*
 * Adds product catalog groups to the search index or removes them from it. Each group's Guid goes
 * to the batch indexer, together with an action that either updates or deletes the localized index
 * items built for the search model type. The single-item overloads wrap the subject in a
 * one-element array and delegate to the collection overloads.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using System.Linq;
using System.Collections.Generic;

namespace ZenvaLix.Search.Indexers
{
    public class
        CatalogGroupIndexer : IIndexer<ProductCatalogGroup>, IDeindexer<ProductCatalogGroup>,
        IIndexer<IEnumerable<ProductCatalogGroup>>, IDeindexer<IEnumerable<ProductCatalogGroup>>
    {
        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        public void Index(ProductCatalogGroup subject)
        {
            Index(new[] { subject });
        }

        public void Index(IEnumerable<ProductCatalogGroup> subjects)
        {
            // Only the Guids are handed over, so the batch indexer works from identifiers rather
            // than from the entity instances passed in.
            BatchIndexer.IndexInBatches<global::ZenvaLix.Search.Models.ProductCatalogGroup>(
                 (indexWriter, localizedItems) => { indexWriter.UpdateBatch(localizedItems); },
                 subjects.Select(c => c.Guid));
        }
        
        public void Deindex(ProductCatalogGroup subject)
        {
            Deindex(new[] { subject });
        }

        public void Deindex(IEnumerable<ProductCatalogGroup> subjects)
        {
            BatchIndexer.IndexInBatches<global::ZenvaLix.Search.Models.ProductCatalogGroup>(
                (indexWriter, localizedItems) => { indexWriter.DeleteBatch(localizedItems);},
                subjects.Select(p => p.Guid).ToList());
        }
    }
}
