/*
 * Fills a targeting context with the catalog's current category, adding nothing when there is
 * none, and returns the same context object it was given.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;
using ZenvaLix.Extensions;

namespace ZenvaLix.Marketing.TargetingContextAggregators{
  public class CategoryPopulator : ITargetingContextPopulator {
    /// <summary>
    /// Private, and read on every Populate call, so each call picks up whatever category is current
    /// at that moment.
    /// </summary>
    ICatalogContext CatalogContext { get; set; }
    public IRepository<Category> CategoryRepository { get; set; }

    public CategoryPopulator(ICatalogContext catalogContext, IRepository<Category> categoryRepository) {
      CatalogContext = catalogContext;
      CategoryRepository = categoryRepository;
    }

    /// <summary>
    /// Adds only the current category; the category repository is not used here.
    /// </summary>
    public TargetingContext Populate(TargetingContext targetingContext) {
      Category category = CatalogContext.CurrentCategory;

      // With no current category, the context comes back unchanged.
      if (category != null) {
          targetingContext.Categories.Add(category);
      }
      return targetingContext;
    }
  }
}
