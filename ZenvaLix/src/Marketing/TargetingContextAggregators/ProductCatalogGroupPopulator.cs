/*
 * Adds the catalog context's current product catalog group to the targeting context's group
 * collection when one is set, and returns the same instance it was given.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;

namespace ZenvaLix.Marketing.TargetingContextAggregators {
  public class ProductCatalogGroupPopulator : ITargetingContextPopulator {
    ICatalogContext CatalogContext { get; set; }
    public IRepository<ProductCatalogGroup> ProductCatalogGroupRepository { get; set; }

    public ProductCatalogGroupPopulator(ICatalogContext catalogContext, IRepository<ProductCatalogGroup> productCatalogGroupRepository) {
      CatalogContext = catalogContext;
      ProductCatalogGroupRepository = productCatalogGroupRepository;
    }

    public TargetingContext Populate(TargetingContext targetingContext) {
      ProductCatalogGroup productCatalogGroup = CatalogContext.CurrentCatalogGroup;

      // With no current catalog group, the context passes through unchanged, so later populators
      // see no group from this step.
      if (productCatalogGroup != null) {
          targetingContext.ProductCatalogGroups.Add(productCatalogGroup);
      }

      return targetingContext;
    }
  }
}
