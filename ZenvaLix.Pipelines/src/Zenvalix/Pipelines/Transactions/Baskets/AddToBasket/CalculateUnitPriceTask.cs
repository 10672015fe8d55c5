/*
 * Pipeline step that sets the order line's unit price while adding to the basket. A price already
 * supplied on the request is kept. Otherwise GetProductListPrice asks the price calculation
 * service for the product's list price in the request's price group at the order line's quantity,
 * falling back to the parent product for variants. The chosen price is written back to the
 * request, then copied to Response.OrderLine.Price, so the order line must already exist on the
 * response.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;
using ZenvaLix.Catalog;
using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A pipeline task to set a price for the item added to basket.
    /// </summary>
    public class CalculateUnitPriceTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        private readonly IProductPriceCalculationService _productPriceCalculationService;

        public CalculateUnitPriceTask(IProductPriceCalculationService productPriceCalculationService)
        {
            _productPriceCalculationService = productPriceCalculationService;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            if (subject.Request.UnitPrice == null)
            {
                subject.Request.UnitPrice = GetProductListPrice(subject.Request.Product, subject.Request.PriceGroup, subject.Response.OrderLine.Quantity);
            }

            // If there is neither a fixed nor a calculated price, the guard fails with a message
            // naming the product's SKU and the price group.
            Guard.Against.Null(subject.Request.UnitPrice, "Unit price was not provided as a fixed value nor could it be calculated by PricingService, make sure that unit price can be calculated for product '{0}' in price group '{1}'.".FormatWith(subject.Request.Product.GetSku(), subject.Request.PriceGroup.Name));

            subject.Response.OrderLine.Price = subject.Request.UnitPrice.Value;

            return PipelineExecutionResult.Success;
        }

        protected virtual Money GetProductListPrice(Product product, PriceGroup priceGroup, int quantity)
        {
            var price = _productPriceCalculationService.GetPrices(new System.Collections.Generic.List<Guid> { product.Guid }, new System.Collections.Generic.List<Guid> { priceGroup.Guid }).Items.WhereQuantity(quantity).WhereProductGuid(product.Guid).WherePriceGroupGuid(priceGroup.Guid).FirstOrDefault();
            // Only variants fall back: a variant with no price of its own for this quantity uses
            // its parent's price.
            if (price == null && product.IsVariant)
            {
                var parentProduct = product.ParentProduct;

                if (parentProduct != null)
                {
                    price = _productPriceCalculationService.GetPrices(new System.Collections.Generic.List<Guid> { parentProduct.Guid }, new System.Collections.Generic.List<Guid> { priceGroup.Guid }).Items.WhereQuantity(quantity).FirstOrDefault();
                }
            }

            if (price == null)
            {
                return null;
            }

            // The list price excluding tax is wrapped in the price group's currency; for example,
            // 100 in a price group whose currency ISO code is EUR becomes 100 EUR.
            return new Money(price.ListPriceExclTax, priceGroup.Currency.ISOCode);
        }
    }
}
