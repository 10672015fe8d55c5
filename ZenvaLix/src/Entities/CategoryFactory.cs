/*
 * Builds a Category with the given name, linked to the passed catalog through its
 * ProductCatalogId.
 */
namespace ZenvaLix.Entities {
    public class CategoryFactory {
        public Category NewWithDefaults(ProductCatalog catalog, string name) {
            return new Category { Name = name, ProductCatalogId = catalog.ProductCatalogId};
        }
    }
}
