/*
 * Sets the order line's unit price to the list price excluding tax that the price calculation
 * service gives for its product, price group and requested quantity. Custom-priced lines and
 * quantities of zero or less are skipped, and a line whose product no longer exists is removed.
 * The price group is the request's when PriceGroupGuid is set; otherwise it is the catalog
 * context's current group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Runtime;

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
            if(OrderlineHasCustomPrice(subject) || subject.Request.Quantity <= 0)
            {
                return new PipelineExecutionResult();
            }

            var product = GetProduct(subject.Request.OrderLine.Sku, subject.Request.OrderLine.VariantSku);

            // The line cannot be priced without its product, so it is removed from its purchase
            // order instead.
            if (product == null)
            {
                RemoveOrderLine(subject);
                return new PipelineExecutionResult();
            }

            subject.Request.OrderLine.Price = GetProductPrice(product, subject.Request.PriceGroupGuid == Guid.Empty ? _catalogContext.CurrentPriceGroup : PriceGroup.SingleOrDefault(x => x.Guid == subject.Request.PriceGroupGuid), subject.Request.Quantity);

            return new PipelineExecutionResult();
        }

        protected virtual void RemoveOrderLine(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            subject.Request.OrderLine.PurchaseOrder.RemoveOrderLine(subject.Request.OrderLine);
        }

        protected virtual bool OrderlineHasCustomPrice(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if (subject.Request.OrderLine[Constants.Transactions.HasCustomPrice] != null)
            {
                return subject.Request.OrderLine[Constants.Transactions.HasCustomPrice] == true.ToString();
            }
            return false;
        }
        protected virtual Product GetProduct(string sku, string variantSku)
        {
            return _productRepository.SingleOrDefault(x => x.Sku == sku && x.VariantSku == variantSku);
        }

        /// <summary>
        /// Example: a variant has no price row for quantity 3, and its parent lists 10.00 excluding
        /// tax for quantity 3, so the line gets 10.00. When neither has a row, the price becomes 0.
        /// </summary>
        protected virtual decimal GetProductPrice(Product product, PriceGroup priceGroup, int quantity)
        {
            // The service is asked about one product in one price group, so the rows are narrowed
            // by quantity alone. SingleOrDefault returns null when none match.
            var priceResult = _productPriceCalculationService.GetPrices(new List<Guid>() { product.Guid }, new List<Guid>() { priceGroup.Guid }).Items.WhereQuantity(quantity).SingleOrDefault();
            // If variant of product, try with parent
            if (priceResult == null && product.IsVariant)
            {
                var parentProduct = product.ParentProduct;
                if (parentProduct != null)
                {
                    priceResult = _productPriceCalculationService.GetPrices(new List<Guid>() { parentProduct.Guid }, new List<Guid>() { priceGroup.Guid }).Items.WhereQuantity(quantity).FirstOrDefault();
                }
            }

            // A missing price becomes zero here, whereas the tax task throws in the same
            // situation.
            return priceResult == null ? decimal.Zero : priceResult.ListPriceExclTax;
        }
    }
}
