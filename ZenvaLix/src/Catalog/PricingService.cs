/*
 * Looks up a product's single-unit list price, excluding tax, in one price group by delegating to
 * the price calculation service. When a variant has no price of its own, it falls back to the
 * parent product's price.
 */
namespace ZenvaLix.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZenvaLix.EntitiesV2;
    using ZenvaLix.Infrastructure.Components.Windsor;
    using ZenvaLix.Catalog.Models;

    [Obsolete("Use IProductPriceCalculationService instead.")]
    public class PricingService : IPricingService
    {
        [Mandatory]
        public IProductPriceCalculationService ProductPriceCalculationService { get; set; }

        public virtual Money GetProductPrice(Product product, PriceGroup priceGroup)
        {
            var calculateProductPrice = ProductPriceCalculationService.GetPrices(new ProductPriceCalculationArgs
            {
                PriceGroupGuids = new List<Guid> { priceGroup.Guid },
                ProductGuids = new List<Guid> { product.Guid }
            });

            // Only the price for quantity 1 counts; if several entries match, the first one is
            // used.
            var price = calculateProductPrice.Items.WhereQuantity(1).FirstOrDefault();
            // The fallback runs only for variants whose parent is set; a non-variant, or a variant
            // with no parent, that has no price returns null.
            if (price == null && product.IsVariant)
            {
                var parentProduct = product.ParentProduct;
                if (parentProduct != null)
                {
                    calculateProductPrice = ProductPriceCalculationService.GetPrices(new ProductPriceCalculationArgs
                    {
                        PriceGroupGuids = new List<Guid> { priceGroup.Guid },
                        ProductGuids = new List<Guid> { parentProduct.Guid }
                    });

                    price = calculateProductPrice.Items.WhereQuantity(1).FirstOrDefault();
                }
            }

            // A missing price yields null rather than zero, and the amount takes the price group's
            // currency.
            return price == null ? null : new Money(price.ListPriceExclTax, priceGroup.Currency);
        }
    }
}
