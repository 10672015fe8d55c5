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
    /// Builds a store with the factory's defaults (the first currency and email profile), the first
    /// order number series and, unless one is asked for, the first store definition (the one the
    /// back office's create dialog preselects); the caller saves it and gives the user access to it.
    /// </summary>
    public class CreateStore : ICreateStore
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        [Mandatory]
        public IRepository<Definition> DefinitionRepository { get; set; }

        public ProductCatalogGroup CreateNewStore(CreateStoreRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.Name))
            {
                throw new ValidationException("Please provide a name for the store");
            }

            if (!SecurityService.CanCreateProductCatalogGroup())
            {
                throw new UnauthorizedException(string.Format("Current user has no permission to create the Store {0}", request.Name));
            }

            var store = new ProductCatalogGroupFactory().NewWithDefaults(request.Name);
            store.DomainId = request.DomainId;
            store.OrderNumberSerie = OrderNumberSerie.FirstOrDefault(x => !x.Deleted);
            store.Definition = DefinitionRepository.Select(x => !x.Deleted && x.DefinitionType.Name == Constants.Definitions.DefinitionTypes.ProductCatalogGroup).FirstOrDefault();

            if (request.DefinitionGuid != Guid.Empty)
            {
                store.Definition = DefinitionRepository.SingleOrDefault(x => x.Guid == request.DefinitionGuid)
                                   ?? throw new NotFoundException(string.Format("Definition with GUID {0} not found", request.DefinitionGuid));
            }

            return store;
        }
    }
}
