/*
 * Keeps product catalogs in the search index in line with their DisplayOnWebSite flag. Indexing
 * splits the subjects with Divide on that flag: the first part of the result is updated in the
 * index and the second is deleted, each sent to the batch indexer as Guids. Deindexing deletes
 * every given catalog whatever its flag, and the single-item overloads delegate to the collection
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Search.Indexers
{
    public class
        CatalogIndexer : IIndexer<ProductCatalog>, IDeindexer<ProductCatalog>,
        IIndexer<IEnumerable<ProductCatalog>>, IDeindexer<IEnumerable<ProductCatalog>>
    {
        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        public void Index(ProductCatalog subject)
        {
            Index(new[] { subject });
        }

        public void Index(IEnumerable<ProductCatalog> subjects)
        {
            // Both passes run on every call, so a catalog that has been hidden since it was last
            // indexed is removed instead of being left in the index.
            var (catalogsToIndex, catalogsToDelete) = subjects.Divide(c => c.DisplayOnWebSite);

            BatchIndexer.IndexInBatches<global::ZenvaLix.Search.Models.ProductCatalog>(
                (indexWriter, localizedItems) => { indexWriter.UpdateBatch(localizedItems); },
                catalogsToIndex.Select(c => c.Guid));

            BatchIndexer.IndexInBatches<global::ZenvaLix.Search.Models.ProductCatalog>(
                (indexWriter, localizedItems) => { indexWriter.DeleteBatch(localizedItems); },
                catalogsToDelete.Select(c => c.Guid));
        }

        public void Deindex(ProductCatalog subject)
        {
            Deindex(new[] { subject });
        }

        public void Deindex(IEnumerable<ProductCatalog> subjects)
        {
            BatchIndexer.IndexInBatches<global::ZenvaLix.Search.Models.ProductCatalog>(
                (indexWriter, localizedItems) => { indexWriter.DeleteBatch(localizedItems);},
                subjects.Select(p => p.Guid).ToList());
        }
    }
}
