/*
 * Adds the catalog context's current product catalog to the targeting context's catalog collection
 * when one is set, and returns the same instance it was given.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;
using ZenvaLix.Extensions;

namespace ZenvaLix.Marketing.TargetingContextAggregators {
  public class ProductCatalogPopulator : ITargetingContextPopulator {
    ICatalogContext CatalogContext { get; set; }
    public IRepository<ProductCatalog> ProductCatalogRepository { get; set; }

    public ProductCatalogPopulator(ICatalogContext catalogContext, IRepository<ProductCatalog> productCatalogRepository) {
      CatalogContext = catalogContext;
      ProductCatalogRepository = productCatalogRepository;
    }

    public TargetingContext Populate(TargetingContext targetingContext) {
      ProductCatalog productCatalog = CatalogContext.CurrentCatalog;

      // With no current catalog, nothing is added and the context is returned as received.
      if (productCatalog != null) {
          targetingContext.ProductCatalogs.Add(productCatalog);
      }
      return targetingContext;
    }
  }
}
