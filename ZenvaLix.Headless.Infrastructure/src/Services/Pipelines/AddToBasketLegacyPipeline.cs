/*
 * Adds a product to a basket, or lowers an existing line's quantity, by driving the platform's
 * legacy pipelines. Execute queues four NHibernate future queries for the catalog, basket, product
 * and price group, then rejects any missing entity or a price group whose currency differs from
 * the basket's billing currency. A negative quantity with AddToExistingOrderLine goes to
 * RemoveFromBasket; every other input goes to AddToBasket. Both paths copy the caller's properties
 * onto the order line, run their line pipeline, and on success run the basket pipeline to
 * recalculate the basket. The output pairs a success flag with the loaded basket entity.
 */
using NHibernate.Linq;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    using Application.Exceptions;
    using Application.Services.Pipelines;
    using Domain;
    using EntitiesV2;
    using ZenvaLix.Pipelines;
    using ZenvaLix.Pipelines.AddToBasket;
    using ZenvaLix.Pipelines.Basket;
    using ZenvaLix.Pipelines.UpdateLineItem;
    using System;
    using System.Linq;
    using System.Threading;

    public class AddToBasketLegacyPipeline : IAddToBasketPipeline
    {
        private readonly IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>> _addToBasketPipeline;
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;
        private readonly IRepository<OrderLine> _orderlineRepository;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly IRepository<ProductCatalog> _productCatalogRepository;
        private readonly IRepository<Product> _productRepository;
        private readonly IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> _updateLineItemPipeline;

        public AddToBasketLegacyPipeline(IPipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>> addToBasketPipeline, IRepository<PurchaseOrder> basketRepository, IRepository<Product> productRepository, IRepository<PriceGroup> priceGroupRepository, IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline, IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> updateLineItemPipeline, IRepository<ProductCatalog> productCatalogRepository, IRepository<OrderLine> orderlineRepository)
        {
            _addToBasketPipeline = addToBasketPipeline ?? throw new ArgumentNullException(nameof(addToBasketPipeline));
            _basketRepository = basketRepository ?? throw new ArgumentNullException(nameof(basketRepository));
            _productRepository = productRepository ?? throw new ArgumentNullException(nameof(productRepository));
            _priceGroupRepository = priceGroupRepository ?? throw new ArgumentNullException(nameof(priceGroupRepository));
            _basketPipeline = basketPipeline ?? throw new ArgumentNullException(nameof(basketPipeline));
            _updateLineItemPipeline = updateLineItemPipeline ?? throw new ArgumentNullException(nameof(updateLineItemPipeline));
            _productCatalogRepository = productCatalogRepository ?? throw new ArgumentNullException(nameof(productCatalogRepository));
            _orderlineRepository = orderlineRepository ?? throw new ArgumentNullException(nameof(orderlineRepository));
        }

        public AddToBasketOutput Execute(AddToBasketInput model, CancellationToken token)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // These are NHibernate futures: each query is only queued here, and all four run
            // together in one round trip when the first Value is read.
            var productCatalogFuture = _productCatalogRepository.Select().ToFutureValue(val => val.SingleOrDefault(b => b.Guid == model.CatalogGuid));
            var purchaseOrderFuture = _basketRepository.Select().ToFutureValue(val => val.SingleOrDefault(b => b.BasketId == model.BasketId));
            var productFuture = _productRepository.Select().ToFutureValue(val => val.SingleOrDefault(p => p.Sku == model.Sku && p.VariantSku == model.VariantSku));
            var priceGroupFuture = _priceGroupRepository.Select().ToFutureValue(val => val.SingleOrDefault(pg => pg.Guid == model.PriceGroupId));

            // Reading this Value runs the whole batch, so the other three Value reads below cost
            // no further query.
            var basket = purchaseOrderFuture.Value;
            var product = productFuture.Value;
            var priceGroup = priceGroupFuture.Value;
            var productCatalog = productCatalogFuture.Value;

            if (basket == null)
            {
                throw new BasketNotFoundException(nameof(basket));
            }

            if (product == null)
            {
                throw new ProductNotFoundException(nameof(product));
            }

            if (productCatalog == null)
            {
                throw new ProductCatalogNotFoundException("catalog");
            }

            if (priceGroup == null)
            {
                throw new PriceGroupNotFoundException(nameof(priceGroup));
            }

            // Currencies are compared by ISO code, so a price group in one currency cannot price
            // lines in a basket billed in another.
            if (priceGroup.Currency.ISOCode != basket.BillingCurrency.ISOCode)
            {
                throw new PriceGroupToBasketCurrencyMismatch("Basket currency is different from the PriceGroup currency.");
            }

            PipelineExecutionResult pipelineResult;
            // Only a negative quantity aimed at an existing line takes the removal path; a
            // negative quantity with AddToExistingOrderLine false still goes to AddToBasket.
            if (model.Quantity < 0 && model.AddToExistingOrderLine)
            {
                pipelineResult = RemoveFromBasket(model, product, priceGroup, basket, token);
            }
            else
            {
                pipelineResult = AddToBasket(model, product, productCatalog, priceGroup, basket, token);
            }

            // Any result other than Success, including a non-success result from the line pipeline
            // that skipped recalculation, yields Success false; the basket is returned either way.
            return new AddToBasketOutput
            {
                Success = pipelineResult == PipelineExecutionResult.Success,
                Basket = basket
            };
        }

        private PipelineExecutionResult AddToBasket(AddToBasketInput input, Product product, ProductCatalog productCatalog, PriceGroup priceGroup, PurchaseOrder basket, CancellationToken token)
        {
            // ExecuteBasketPipeline is false because this method runs _basketPipeline itself at
            // the end, after the order line's properties have been written and saved.
            var addToBasketRequest = new AddToBasketRequest(true)
            {
                Product = product,
                AddToExistingOrderLine = input.AddToExistingOrderLine,
                Quantity = input.Quantity,
                PriceGroup = priceGroup,
                CultureCode = input.CultureCode,
                PurchaseOrder = basket,
                ExecuteBasketPipeline = false,
                CatalogGuid = input.CatalogGuid
            };

            // A caller-supplied price overrides the unit price in the price group's currency; with
            // no price the pipeline receives null.
            addToBasketRequest.UnitPrice = input.Price.HasValue
                ? new Money(input.Price.Value, priceGroup.Currency.ISOCode)
                : null;


            var addToBasketPipelineArgs = new AddToBasketPipelineArgs(
                addToBasketRequest,
                new AddToBasketResponse());
            var pipelineExecutionResult =
                this._addToBasketPipeline.Execute(addToBasketPipelineArgs);

            // On failure the method returns before touching properties or recalculating the
            // basket.
            if (pipelineExecutionResult != PipelineExecutionResult.Success)
            {
                return pipelineExecutionResult;
            }

            // Properties land on the order line the pipeline returned; a key already on the line
            // is overwritten.
            foreach (var key in input.Properties)
            {
                addToBasketPipelineArgs.Response.OrderLine[key.Key] = key.Value;
            }

            // These two keys are written after the caller's properties, so they win over any
            // caller property with the same name.
            addToBasketPipelineArgs.Response.OrderLine["_priceGroupId"] = priceGroup.Guid.ToString();
            addToBasketPipelineArgs.Response.OrderLine["_productCatalogId"] = productCatalog.Guid.ToString();
            _orderlineRepository.Save(addToBasketPipelineArgs.Response.OrderLine);

            // Cancellation is checked only here, after the order line has been saved; that save is
            // not undone by this code.
            token.ThrowIfCancellationRequested();

            var basketRequest = new BasketRequest
            {
                Culture = new System.Globalization.CultureInfo(input.CultureCode),
                PriceGroupGuid = priceGroup.Guid,
                PurchaseOrder = basket
            };

            var basketPipelineArgs = new BasketPipelineArgs(basketRequest, new BasketResponse());

            pipelineExecutionResult = this._basketPipeline.Execute(basketPipelineArgs);

            return pipelineExecutionResult;
        }


        private PipelineExecutionResult RemoveFromBasket(AddToBasketInput input,
            Product product,
            PriceGroup priceGroup,
            PurchaseOrder basket,
            CancellationToken token)
        {
            // The line is matched on the loaded product's SKU and variant, taking the first match
            // if several lines share them.
            var orderLine = basket.OrderLines.FirstOrDefault(p =>
                p.Sku == product.Sku
                && p.VariantSku == product.VariantSku);

            if (orderLine == null)
            {
                throw new OrderLineNotFoundException(
                    $"OrderLine with sku { input.Sku } and variant {input.VariantSku} not found on basket { basket.BasketId }");
            }
            
            // Properties are applied to the line before the update pipeline runs; this method does
            // not save the line itself.
            foreach (var key in input.Properties)
            {
                orderLine[key.Key] = key.Value;
            }

            // The new quantity is clamped at zero. Example: a line holding 3 with input -5 gives 3
            // + -5 = -2, so 0; with input -1 it gives 2.
            var quantity = orderLine.Quantity + input.Quantity < 0 ? 0 : orderLine.Quantity + input.Quantity;
            var updateLineItemRequest = new UpdateLineItemRequest
            {
                OrderLine = orderLine,
                Quantity = quantity,
                AssertHasBasket = false,
                PriceGroupGuid = priceGroup.Guid
            };

            var updateLineItemPipelineArgs =
                new UpdateLineItemPipelineArgs(updateLineItemRequest, new UpdateLineItemResponse());
            var pipelineExecutionResult = this._updateLineItemPipeline.Execute(updateLineItemPipelineArgs);

            if (pipelineExecutionResult != PipelineExecutionResult.Success)
            {
                return pipelineExecutionResult;
            }

            // Cancellation is checked after the line update, before the basket is recalculated.
            token.ThrowIfCancellationRequested();

            var basketRequest = new BasketRequest
            {
                Culture = new System.Globalization.CultureInfo(input.CultureCode),
                PriceGroupGuid = priceGroup.Guid,
                PurchaseOrder = basket
            };

            var basketPipelineArgs = new BasketPipelineArgs(basketRequest, new BasketResponse());

            pipelineExecutionResult = this._basketPipeline.Execute(basketPipelineArgs);

            return pipelineExecutionResult;
        }
    }
}
