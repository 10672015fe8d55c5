/*
 * Declares product reads for the v2 API: custom property values by Guid, single or paged
 * ProductBase lookups by SKU, and one product by Guid. The culture arguments are optional and
 * default to null.
 */
namespace ZenvaLix.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using ZenvaLix.Catalog.Models;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Marketing.Models;

    /// <summary>
    /// Product reads for the v2 API.
    /// </summary>
    public interface IProductService
    {
        DynamicPropertyBase[] GetDynamicPropertiesByGuids(Guid[] guid, CultureInfo cultureInfo = null);

        ProductBase GetProductBaseBySku(string sku, string variantSku, CultureInfo cultureInfo = null, Guid? categoryGuid = null);

        /// <summary>
        /// Each tuple pairs a SKU with a variant SKU. The returned TotalCount counts every match,
        /// not only the items on the returned page.
        /// </summary>
        PaginateResult<ProductBase> GetProductBasesBySkus(IEnumerable<(string sku, string variantSku)> skuTuple, GetProductsForTargetRequest request);

        Product GetProductByGuid(Guid guid);
    }
}
