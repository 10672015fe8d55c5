/*
 * Looks up one store by guid and returns its built-in fields through the shared mapper, or throws
 * NotFoundException when no store matches.
 */
namespace ZenvaLix.Catalog.Impl
{
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;

    /// <summary>
    /// Reads the built-in fields of one store.
    /// </summary>
    public class ProductCatalogGroupBuiltInPropertiesQuery : IQuery<ProductCatalogGroupBuiltInPropertiesQueryArgs, ProductCatalogGroupBuiltInPropertiesQueryResult>
    {
        [Mandatory]
        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

        public ProductCatalogGroupBuiltInPropertiesQueryResult Execute(ProductCatalogGroupBuiltInPropertiesQueryArgs args)
        {
            // SingleOrDefault gives null when nothing matches, and that null becomes
            // NotFoundException. Deleted stores are not filtered out here, unlike in the list
            // query.
            var store = ProductCatalogGroupRepository.SingleOrDefault(x => x.Guid == args.StoreGuid)
                        ?? throw new NotFoundException(string.Format("Store with GUID {0} not found.", args.StoreGuid));

            return ProductCatalogGroupBuiltInProperties.Map<ProductCatalogGroupBuiltInPropertiesQueryResult>(store);
        }
    }
}
