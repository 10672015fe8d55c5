/*
 * Fills the targeting context's product list from the catalog context. When a current product is
 * set, that product alone is added. Otherwise every product that a category query returns for the
 * current category is added. With neither set, nothing is added.
 */
using System.Collections.Generic;
using System.Linq;

using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Runtime;

namespace ZenvaLix.Marketing.TargetingContextAggregators {
  public class ProductPopulator : ITargetingContextPopulator {
    ICatalogContext CatalogContext { get; set; }
    public IRepository<Category> CategoryRepository { get; set; }
    public IRepository<Product> ProductRepository { get; set; }

    public ProductPopulator(ICatalogContext catalogContext, IRepository<Category> categoryRepository, IRepository<Product> productRepository) {
      CatalogContext = catalogContext;
      CategoryRepository = categoryRepository;
      ProductRepository = productRepository;
    }

    public TargetingContext Populate(TargetingContext targetingContext) {
      Product currentProduct = CatalogContext.CurrentProduct;
      if (currentProduct != null) {
        targetingContext.Products.Add(currentProduct);

        // Returning here means a product page never also pulls in its category's products.
        return targetingContext;
      }

      Category currentCategory = CatalogContext.CurrentCategory;
      if (currentCategory != null) {
        // The query result is materialised once before copying, so products are appended in the
        // order the query returns them.
        List<Product> products = ProductRepository.Select(new ProductsInCategoryQuery(currentCategory)).ToList();

        if (targetingContext.Products == null) {
          targetingContext.Products = new List<Product>();
        }

        foreach (Product product in products) {
          targetingContext.Products.Add(product);
        }
      }

      return targetingContext;
    }
  }
}
