/*
 * Sets the order line's VAT to the list tax that the price calculation service returns for its
 * product, the chosen price group and the requested quantity. Lines with a custom price, or with a
 * quantity of zero or less, are skipped. A line whose product no longer exists is removed from its
 * order. A variant without its own price falls back to its parent's price, and if neither gives a
 * result the guard throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Runtime;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class CalculateUnitTaxTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        private readonly IProductPriceCalculationService _productPriceCalculationService;
        private readonly ICatalogContext _catalogContext;
        private readonly IRepository<Product> _productRepository;

        public CalculateUnitTaxTask(IProductPriceCalculationService productPriceCalculationService, ICatalogContext catalogContext, IRepository<Product> productRepository)
        {
            _productPriceCalculationService = productPriceCalculationService;
            _catalogContext = catalogContext;
            _productRepository = productRepository;
        }
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            // Custom-priced lines keep their VAT. Zero or negative quantities are skipped here,
            // and RemoveOrderLineTask removes such lines.
            if (OrderlineHasCustomPrice(subject) || subject.Request.Quantity <= 0)
            {
                return new PipelineExecutionResult();
            }

            var product = GetProduct(subject.Request.OrderLine.Sku, subject.Request.OrderLine.VariantSku);

            // When no product matches the line's sku and variant sku, the line is removed instead
            // of being taxed.
            if (product == null)
            {
                RemoveOrderLine(subject);
                return new PipelineExecutionResult();
            }

            // The request's price group when it names one, else the catalog context's.
            var priceGroup = subject.Request.PriceGroupGuid == Guid.Empty ? _catalogContext.CurrentPriceGroup : PriceGroup.SingleOrDefault(x => x.Guid == subject.Request.PriceGroupGuid);
            var productPriceCalcResultItem = GetProductPrice(product.Guid, priceGroup, subject.Request.Quantity);

            if (productPriceCalcResultItem == null && product.IsVariant)
            {
                var parentProduct = product.ParentProduct;
                if (parentProduct != null)
                {
                    productPriceCalcResultItem = GetProductPrice(parentProduct.Guid, priceGroup, subject.Request.Quantity);
                }
            }

            // This is null only when neither the product nor, for a variant, its parent has a
            // price row for this price group and quantity.
            Guard.Against.Null(productPriceCalcResultItem, "List tax was not provided as a fixed value nor could it be calculated by TaxService, make sure that taxes can be calculated for product '" + subject.Request.OrderLine.Sku + "' for all price groups.");

            subject.Request.OrderLine.VAT = productPriceCalcResultItem.ListTax;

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
                // Only the exact string that true.ToString() produces, "True", counts as a custom
                // price; a stored value of "true" or "1" is treated as no custom price.
                return subject.Request.OrderLine[Constants.Transactions.HasCustomPrice] == true.ToString();
            }
            return false;
        }

        protected virtual Product GetProduct(string sku, string variantSku)
        {
            return _productRepository.SingleOrDefault(x => x.Sku == sku && x.VariantSku == variantSku);
        }

        protected virtual ProductPriceCalculationResult.Item GetProductPrice(Guid productGuid, PriceGroup priceGroup, int quantity)
        {
            // Requests the prices of one product in one price group, then narrows them to the row
            // for that product, group and quantity. SingleOrDefault returns null when no row
            // matches.
            return _productPriceCalculationService.GetPrices(new List<Guid>() { productGuid }, new List<Guid>() { priceGroup.Guid }).Items.WhereProductGuid(productGuid).WherePriceGroupGuid(priceGroup.Guid).WhereQuantity(quantity).SingleOrDefault();
        }
    }
}
