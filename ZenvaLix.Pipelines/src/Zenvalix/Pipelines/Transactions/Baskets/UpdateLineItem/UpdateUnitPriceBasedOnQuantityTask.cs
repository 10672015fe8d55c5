/*
 * Reprices an order line's unit price from the catalog for the requested quantity. Lines flagged
 * with a custom price, and zero or negative quantities, are left as they are. The product is
 * looked up by Sku and VariantSku, and the line is removed if none exists. Otherwise the price for
 * the current price group is fetched, trying the parent product when a variant has none and
 * defaulting to zero. The protected virtual helpers let a subclass replace each step.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Api;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.Constants;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class UpdateUnitPriceBasedOnQuantityTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        private readonly IProductPriceCalculationService _productPriceCalculationService;
        private readonly ICatalogContext _catalogContext;
        private readonly IRepository<Product> _productRepository;

        public UpdateUnitPriceBasedOnQuantityTask(IProductPriceCalculationService productPriceCalculationService, ICatalogContext catalogContext, IRepository<Product> productRepository)
        {
            _productPriceCalculationService = productPriceCalculationService;
            _catalogContext = catalogContext;
            _productRepository = productRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            // There's no reason to update the unit price based on quantity, if unit price was given as an argument
            if (OrderlineHasCustomPrice(subject) || subject.Request.Quantity <= 0)
                return PipelineExecutionResult.Continue;

            var product = GetProduct(subject.Request.OrderLine.Sku, subject.Request.OrderLine.VariantSku);

            // A line whose product no longer exists is dropped rather than priced.
            if (product == null)
            {
                RemoveOrderLine(subject);
                return PipelineExecutionResult.Continue;
            }
            
            // Single throws when no price group, or more than one, has the current group's Guid.
            PriceGroup priceGroup = PriceGroup.All().Single(pg => pg.Guid == _catalogContext.CurrentPriceGroup.Guid);
            
            subject.Request.OrderLine.Price = GetProductPrice(product, priceGroup, subject.Request.Quantity);
                                              
            return PipelineExecutionResult.Continue;
        }

        protected virtual void RemoveOrderLine(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            subject.Request.OrderLine.PurchaseOrder.RemoveOrderLine(subject.Request.OrderLine);
        }

        protected virtual bool OrderlineHasCustomPrice(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            // The flag counts only when it is stored as true.ToString(), which is "True". A value
            // of "true" or "1" is treated as no custom price.
            if (subject.Request.OrderLine[ZenvaLix.Constants.Transactions.HasCustomPrice] != null)
            {
                return subject.Request.OrderLine[ZenvaLix.Constants.Transactions.HasCustomPrice] == true.ToString();
            }
            return false;
        }

        protected virtual Product GetProduct(string sku, string variantSku)
        {
            // SingleOrDefault gives null when nothing matches and throws if several products share
            // this Sku and VariantSku.
            return _productRepository.SingleOrDefault(x => x.Sku == sku && x.VariantSku == variantSku);
        }

        protected virtual decimal GetProductPrice(Product product, PriceGroup priceGroup, int quantity)
        {
            // Prices for this single product and price group are narrowed by WhereQuantity.
            // SingleOrDefault then throws if more than one item remains.
            var priceItem = _productPriceCalculationService.GetPrices(
                new List<System.Guid> { product.Guid },
                new List<System.Guid> { priceGroup.Guid }
            )
                .Items
                .WhereQuantity(quantity)
                .SingleOrDefault();

            // If no price items are found, and the current product is a variant
            if (priceItem == null && product.IsVariant)
            {
                // Try retrieving the product price of the parent product
                var variant = product.ParentProduct;
                // Only variants fall back, and they use ParentProduct's price for the same
                // quantity. Here FirstOrDefault takes the first of several matches instead of
                // throwing. Example: a variant with no price of its own and a parent priced at 40
                // excluding tax gets 40.
                if (variant != null)
                {
                    priceItem = _productPriceCalculationService.GetPrices(
                    new List<System.Guid> { variant.Guid },
                    new List<System.Guid> { priceGroup.Guid }
                        )
                        .Items
                        .WhereQuantity(quantity)
                        .FirstOrDefault();
                }
            }

            // If no price item is still found, return default value
            if (priceItem == null)
                return decimal.Zero;

            // The list price excluding tax becomes the line's unit price.
            return priceItem.ListPriceExclTax;
        }
    }
}
