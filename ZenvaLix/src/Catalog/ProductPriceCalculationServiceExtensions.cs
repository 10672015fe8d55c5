/*
 * Adds a shorter GetPrices overload to IProductPriceCalculationService. It wraps the product and
 * price group Guid lists in a ProductPriceCalculationArgs and passes that to the service's own
 * GetPrices.
 */
using System.Collections.Generic;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
    public static class ProductPriceCalculationServiceExtensions
    {
        public static ProductPriceCalculationResult GetPrices(
           this IProductPriceCalculationService @this,
           IList<System.Guid> productGuids,
           IList<System.Guid> priceGroupGuids)
        {
            return @this.GetPrices(new ProductPriceCalculationArgs
                {
                    ProductGuids = productGuids,
                    PriceGroupGuids = priceGroupGuids
                });
        }
    }
}
