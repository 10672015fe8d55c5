/*
 * Declares a lookup of one product's price in one price group; it is marked obsolete in favour of
 * IProductPriceCalculationService.
 */
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    [Obsolete("Use IProductPriceCalculationService instead.")]
    public interface IPricingService
    {
        Money GetProductPrice(Product product, PriceGroup priceGroup);
    }
}
