/*
 * Runs its checks in a fixed order: the store must exist and not be deleted, the user must be
 * allowed to create catalogs in it, and at least one non-deleted price group must exist. Only then
 * does ProductCatalogFactory build the catalog. A non-empty definition Guid sets the catalog's
 * definition, and an unknown one throws NotFoundException. Each failed check throws before
 * anything is built, and nothing is saved here.
 */
namespace ZenvaLix.Catalog.Impl
{
    using System;
    using System.Linq;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.EntitiesV2.Factories;
    using ZenvaLix.Exceptions;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Security;
    using ZenvaLix.Security.Default;

    /// <summary>
    /// Builds a catalog in a store with the factory's defaults (price group, one description per
    /// language); the caller validates, sorts and saves it.
    /// </summary>
    public class CreateCatalog : ICreateCatalog
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

        [Mandatory]
        public IRepository<PriceGroup> PriceGroupRepository { get; set; }

        [Mandatory]
        public IRepository<Definition> DefinitionRepository { get; set; }

        public ProductCatalog CreateNewCatalog(CreateCatalogRequest request)
        {
            var store = ProductCatalogGroupRepository.SingleOrDefault(x => x.Guid == request.ProductCatalogGroupGuid && !x.Deleted)
                        ?? throw new NotFoundException(string.Format("Store with GUID {0} not found", request.ProductCatalogGroupGuid));

            // The permission check runs on the store already found, so an unknown or deleted store
            // gives NotFoundException rather than UnauthorizedException.
            if (!SecurityService.CanCreateProductCatalog(store))
            {
                throw new UnauthorizedException(string.Format("Current user has no permission to create a Catalog {0} under the Store {1}", request.Name, store.Name));
            }

            // The new catalog gets a default price group, so at least one must exist.
            if (!PriceGroupRepository.Select(x => !x.Deleted).Any())
            {
                throw new ValidationException("There is no PriceGroup in the database, you must create one to be able to create Catalog");
            }

            // The factory receives the store and the requested name; the request name is not
            // checked for being blank here.
            var catalog = new ProductCatalogFactory().NewWithDefaults(store, request.Name);

            // With Guid.Empty the definition stays as the factory left it.
            if (request.DefinitionGuid != Guid.Empty)
            {
                // Matches on Guid only, with no Deleted or definition-type filter.
                catalog.Definition = DefinitionRepository.SingleOrDefault(x => x.Guid == request.DefinitionGuid)
                                     ?? throw new NotFoundException(string.Format("Definition with GUID {0} not found", request.DefinitionGuid));
            }

            return catalog;
        }
    }
}
