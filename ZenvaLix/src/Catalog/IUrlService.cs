/*
 * Declares four GetUrl overloads that build a string from a catalog plus an optional category,
 * product, or both.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    public interface IUrlService
    {
        string GetUrl(ProductCatalog catalog, Product product);
        string GetUrl(ProductCatalog catalog, Category category);
        string GetUrl(ProductCatalog catalog);
        string GetUrl(ProductCatalog catalog, Category category, Product product);
    }
}
