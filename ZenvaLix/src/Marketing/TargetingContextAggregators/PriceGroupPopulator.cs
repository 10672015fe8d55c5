/*
 * Adds the catalog context's current price group to the targeting context's price group collection
 * when one is set, and returns the same context instance it received.
 */
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;

namespace ZenvaLix.Marketing.TargetingContextAggregators{
  public class PriceGroupPopulator : ITargetingContextPopulator {
    ICatalogContext CatalogContext { get; set; }

    public PriceGroupPopulator(ICatalogContext catalogContext) {
      CatalogContext = catalogContext;
    }

    public TargetingContext Populate(TargetingContext targetingContext) {
      var priceGroup = CatalogContext.CurrentPriceGroup;

      if (priceGroup != null) {
          targetingContext.PriceGroups.Add(priceGroup);
      }
      return targetingContext;
    }
  }
}
