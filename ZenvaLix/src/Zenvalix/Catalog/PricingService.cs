/*
 * Finds a product's list price excluding tax for quantity one in one price group by asking the
 * price calculation service. When a variant has no such price of its own, the same query is
 * repeated for its parent product. The price found is returned as Money in the price group's
 * currency, and null is returned when neither query yields an item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Querying;
using ZenvaLix.Infrastructure.Components.Windsor;

namespace ZenvaLix.Catalog
{
    [Obsolete("Use IProductPriceCalculationService instead.")]
    public class PricingService : IPricingService
    {
        [Mandatory]
        public IProductPriceCalculationService ProductPriceCalculationService { get; set; }
        
        public virtual Money GetProductPrice(Product product, PriceGroup priceGroup)
        {
            // Asks for exactly one product in one price group and keeps the first item that
            // WhereQuantity(1) leaves; a null product or price group throws here on the Guid
            // access.
            ProductPriceCalculationResult.Item bestMatchForPrice = ProductPriceCalculationService.GetPrices(new ProductPriceCalculationArgs()
            {
                PriceGroupGuids = new List<Guid> { priceGroup.Guid },
                ProductGuids = new List<Guid> { product.Guid }
            }).Items.WhereQuantity(1).FirstOrDefault();

            if (bestMatchForPrice == null)
            {
                // Only a variant with a non-null parent gets the second query; any other product
                // with no price goes straight to the null return.
                if (product.IsVariant)
                {
                    Product parentProduct = product.ParentProduct;
                    if (parentProduct != null)
                    {
                        bestMatchForPrice = ProductPriceCalculationService.GetPrices(new ProductPriceCalculationArgs()
                        {
                            PriceGroupGuids = new List<Guid> { priceGroup.Guid },
                            ProductGuids = new List<Guid> { parentProduct.Guid }
                        }).Items.WhereQuantity(1).FirstOrDefault();
                    }
                }
            }

            if (bestMatchForPrice == null)
            {
                return null;
            }

            // The currency comes from the price group rather than the price item, so a list price
            // of 10 in a group whose currency code is "EUR" becomes Money(10, "EUR").
            return new Money(bestMatchForPrice.ListPriceExclTax, priceGroup.Currency.ISOCode);
        }
    }
}
