/*
 * The guid, deleted and name filters go to the repository, and the matches are materialized before
 * paging. SearchResultCount is therefore the full match count, while Items holds only one slice.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;

    /// <summary>
    /// Reads a page of the given stores that are not deleted, ordered by name; a search term keeps
    /// the stores whose name contains it.
    /// </summary>
    public class ProductCatalogGroupsBuiltInPropertiesQuery : IQuery<ProductCatalogGroupsBuiltInPropertiesQueryArgs, ProductCatalogGroupsBuiltInPropertiesQueryResult>
    {
        [Mandatory]
        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

        public ProductCatalogGroupsBuiltInPropertiesQueryResult Execute(ProductCatalogGroupsBuiltInPropertiesQueryArgs args)
        {
            var guids = args.ProductCatalogGroupGuids.ToList();
            var stores = ProductCatalogGroupRepository.Select(x => guids.Contains(x.Guid) && !x.Deleted);

            // A null, empty or whitespace term applies no name filter.
            if (!string.IsNullOrWhiteSpace(args.SearchTerm))
            {
                stores = stores.Where(x => x.Name.Contains(args.SearchTerm));
            }

            // All matches are loaded so that found.Count gives the total. For example, 25 matches
            // with StartAtIndex 20 and Limit 10 give a count of 25 and 5 items.
            var found = stores.OrderBy(x => x.Name).ToList();

            return new ProductCatalogGroupsBuiltInPropertiesQueryResult
            {
                SearchResultCount = found.Count,
                Items = found.Skip(args.StartAtIndex).Take(args.Limit)
                    .Select(ProductCatalogGroupBuiltInProperties.Map<ProductCatalogGroupBase>)
                    .ToList()
            };
        }
    }
}
