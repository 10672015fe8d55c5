/*
 * Pushes category changes into the search index through BatchIndexer, which takes a per-batch
 * writer callback and a set of Guids. Index splits its input on DisplayOnSite: the first part and
 * the parents of visible subcategories are updated, the second part is deleted, and those
 * subcategories' product catalogs are refreshed. The single-item overloads wrap the item in an
 * array and delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Search.Models;
using UCategory = ZenvaLix.Search.Models.Category;
using UC = ZenvaLix.EntitiesV2;

namespace ZenvaLix.Search.Indexers
{
    public class CategoryIndexer : IIndexer<UC.Category>, IDeindexer<UC.Category>, IIndexer<IEnumerable<UC.Category>>, IDeindexer<IEnumerable<UC.Category>>
    {
        [Mandatory]
        public IBatchIndexer BatchIndexer { get; set; }

        public void Index(UC.Category category)
        {
            Index(new [] { category });
        }

        public void Index(IEnumerable<UC.Category> categories)
        {
            var (categoriesToBeIndexed, categoriesToBeDeindexed) = categories.Divide(c => c.DisplayOnSite);
            // The null check comes first, so the second Where never reads Deleted on a null
            // parent.
            var subCategories = categories
                .Where(cat => cat.ParentCategory != null)
                .Where(cat => !cat.ParentCategory.Deleted && cat.DisplayOnSite)
                .ToList();

            // Union drops duplicate Guids. For example, visible A under parent P, passed together
            // with P, gives {A, P}, so P is updated once.
            BatchIndexer.IndexInBatches<UCategory>((IIndexWriter indexWriter, List<UCategory> localizedItems) =>
                indexWriter.UpdateBatch(localizedItems), categoriesToBeIndexed.Select(c => c.Guid)
                    .Union(subCategories.Select(cat => cat.ParentCategory.Guid)));

            BatchIndexer.IndexInBatches<UCategory>((indexWriter, localizedItems) =>
                indexWriter.DeleteBatch(localizedItems), categoriesToBeDeindexed.Select(c => c.Guid));

            // Distinct limits a catalog shared by several subcategories to one update.
            BatchIndexer.IndexInBatches<Models.ProductCatalog>(
                (indexWriter, localizedItems) => indexWriter.UpdateBatch(localizedItems),
                subCategories.Select(c => c.ProductCatalog.Guid).Distinct());
        }

        public void Deindex(UC.Category category)
        {
            Deindex(new [] { category });
        }

        /// <summary>
        /// Deletes every given Guid without checking DisplayOnSite and without refreshing parents
        /// or catalogs.
        /// </summary>
        public void Deindex(IEnumerable<UC.Category> categories)
        {
            var productGuids = categories.Select(p => p.Guid).ToList();
            BatchIndexer.IndexInBatches<UCategory>((indexWriter, localizedItems) =>
                indexWriter.DeleteBatch(localizedItems), productGuids);
        }

    }
}
