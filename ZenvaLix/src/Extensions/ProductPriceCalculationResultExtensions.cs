/*
 * Filters price calculation items by product, by price group, or by ordered quantity, where it
 * picks the matching quantity tier for each product and price group pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Api;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Extensions
{
    public static class ProductPriceCalculationResultExtensions
    {
        public static IEnumerable<ProductPriceCalculationResult.Item> WhereQuantity(this IEnumerable<ProductPriceCalculationResult.Item> @this, int quantity) {
            // Sorting in descending order before grouping puts the largest qualifying minimum
            // first in each group, so tiers 1, 10 and 50 with quantity 20 yield the 10 tier, and a
            // pair with no qualifying tier is dropped.
            return @this.Where(x => x.MinimumQuantity <= quantity)
                        .OrderByDescending(x => x.MinimumQuantity)
                        .GroupBy(x => new {x.ProductGuid,x.PriceGroupGuid})
                        .Select(x => x.First());
        }

        public static IEnumerable<ProductPriceCalculationResult.Item> WhereProductGuid(this IEnumerable<ProductPriceCalculationResult.Item> @this, Guid productGuid) {
            return @this.Where(x => x.ProductGuid == productGuid);
        }

        public static IEnumerable<ProductPriceCalculationResult.Item> WherePriceGroupGuid(this IEnumerable<ProductPriceCalculationResult.Item> @this, Guid priceGroupGuid)
        {
            return @this.Where(x => x.PriceGroupGuid == priceGroupGuid);
        }
        
    }
}
