using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{

    /// <summary>
    /// Pricing service used to calculate product prices and totals. Use this service to keep your store prices consistent based on vouchers, discounts etc.
    /// </summary>
    [Obsolete("Use IProductPriceCalculationService instead.")]
    public interface IPricingService
    {
        /// <summary>
        /// Gets the product price.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="priceGroup">The price group.</param>
        /// <returns>A money object with the calculated price.</returns>
        Money GetProductPrice(Product product, PriceGroup priceGroup);

    }
}
