/*
 * Updates and deletes search-index products through BatchIndexer, widening each change to related
 * products. Index splits its input on DisplayOnSite. It updates the first part with its variants
 * and families, plus the parents of the second part, then deletes the second part with its
 * variants. Deindex deletes only the given Guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Models;
using Product = ZenvaLix.EntitiesV2.Product;
using UProduct = ZenvaLix.Search.Models.Product;

namespace ZenvaLix.Search.Indexers
{
    public class ProductIndexer : IIndexer<Product>, IDeindexer<Product>, IIndexer<IEnumerable<Product>>, IDeindexer<IEnumerable<Product>>
    {
        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        public void Index(Product product)
        {
            Index(new [] { product });
        }

        public void Index(IEnumerable<Product> products)
        {
            var (productsToBeIndexed, productsToBeDeindexed) = products.Divide(p => p.DisplayOnSite);

            // For example, hiding variant V of parent P deletes V and updates P.
            var parentProducts = productsToBeDeindexed.Select(p => p.ParentProduct).Compact();
            productsToBeIndexed = productsToBeIndexed.IncludingVariants().IncludingFamilies().Union(parentProducts);
            // Variants of a product in the second part are deleted with it.
            productsToBeDeindexed = productsToBeDeindexed.IncludingVariants();
            BatchIndexer.IndexInBatches<UProduct>((indexWriter, localizedItems) =>
                indexWriter.UpdateBatch(localizedItems), productsToBeIndexed.Select(p => p.Guid));

            // Deletes run after updates, so a Guid reached by both lists ends up removed.
            BatchIndexer.IndexInBatches<UProduct>((indexWriter, localizedItems) =>
                indexWriter.DeleteBatch(localizedItems), productsToBeDeindexed.Select(p => p.Guid));
        }

        public void Deindex(Product product)
        {
            Deindex(new[] { product });
        }

        public void Deindex(IEnumerable<Product> products)
        {
            var productGuids = products.Select(p => p.Guid).ToList();
            BatchIndexer.IndexInBatches<UProduct>((indexWriter, localizedItems) =>
                indexWriter.DeleteBatch(localizedItems), productGuids);
        }
    }
}
