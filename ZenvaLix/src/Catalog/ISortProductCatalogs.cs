using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Repositions a single product catalog by sort order.
    /// </summary>
    public interface ISortProductCatalogs
    {
        /// <summary>
        /// Sorts the product catalogs.
        /// </summary>
        /// <param name="productCatalogGuid">The product catalog unique identifier.</param>
        /// <param name="sortOrder">The sort order.</param>
        /// <returns></returns>
        ProductCatalog Sort(ProductCatalog productCatalogGuid, int sortOrder);
    }
}
