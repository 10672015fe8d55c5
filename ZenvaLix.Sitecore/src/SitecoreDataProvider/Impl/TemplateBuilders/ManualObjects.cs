/*
 * Gives template builders typed access to repositories for product catalog groups, products, price
 * groups, categories, catalogs and definitions, plus a resource manager, all taken from the object
 * factory given to the constructor. Every property getter first runs the license check and then
 * resolves its service from the factory. Nothing is cached here, so each property read repeats
 * both steps.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Globalization;
using ZenvaLix.Licensing;

namespace ZenvaLix.Sitecore.SitecoreDataProvider.Impl.TemplateBuilders
{
    internal class ManualObjects
    {
        /// <summary>
        /// Set once in the constructor and read by every getter; it is the only state the class
        /// keeps.
        /// </summary>
        private readonly ObjectFactory _objectFactory;

        public ManualObjects(ObjectFactory objectFactory)
        {
            _objectFactory = objectFactory;
        }

        public IRepository<ProductCatalogGroup> ProductCatalogGroups
        {
            get
            {
                // The license check comes before the resolve, so if it throws, no repository is
                // handed out.
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<IRepository<ProductCatalogGroup>>();
            }
        }

        public IRepository<Product> Products
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<IRepository<Product>>();
            }
        }

        /// <summary>
        /// This and the next three properties resolve the soft-deletable repository interface
        /// instead of the plain one, so callers get what that interface adds for these entity
        /// types.
        /// </summary>
        public ISoftDeletableRepository<PriceGroup> PriceGroup
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<ISoftDeletableRepository<PriceGroup>>();
            }
        }

        public ISoftDeletableRepository<Category> Category
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<ISoftDeletableRepository<Category>>();
            }
        }

        public ISoftDeletableRepository<ProductCatalog> ProductCatalog
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<ISoftDeletableRepository<ProductCatalog>>();
            }
        }

        public ISoftDeletableRepository<ProductDefinition> ProductDefinition
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<ISoftDeletableRepository<ProductDefinition>>();
            }
        }

        public IRepository<Definition> Definitions
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<IRepository<Definition>>();
            }
        }

        public IRepository<DefinitionType> DefinitionTypes
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<IRepository<DefinitionType>>();
            }
        }

        /// <summary>
        /// Resolved the same way as the repositories, behind the same license check.
        /// </summary>
        public IResourceManager ResourceManager
        {
            get
            {
                LicensingService.AuthenticateLicense();
                return _objectFactory.Resolve<IResourceManager>();
            }
        }
    }
}
