/*
 * Applies a client's changes to one basket line, then runs the basket pipeline on the changed
 * basket. Execute loads the basket with its lines and properties, and the price group, and fails
 * if either is missing. UpdateOrderLine builds a line-item request from the line's current values
 * plus any Quantity, Price or VATRate entries, and runs the line-item pipeline. It then runs the
 * basket pipeline on the same basket instance, and the output carries that basket and the basket
 * pipeline's success.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using NHibernate.Linq;
using Newtonsoft.Json.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Common.Extensions;
using ZenvaLix.Headless.Domain;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;
using ZenvaLix.Pipelines.UpdateLineItem;
namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class UpdateOrderLineLegacyPipeline : IUpdateOrderLinePipeline
    {
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> _updateLineItemPipeline;

        public UpdateOrderLineLegacyPipeline(IRepository<PurchaseOrder> basketRepository, IRepository<PriceGroup> priceGroupRepository, IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline, IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> updateLineItemPipeline)
        {
            _basketRepository = basketRepository ?? throw new ArgumentNullException(nameof(basketRepository));
            _priceGroupRepository = priceGroupRepository ?? throw new ArgumentNullException(nameof(priceGroupRepository));
            _basketPipeline = basketPipeline ?? throw new ArgumentNullException(nameof(basketPipeline));
            _updateLineItemPipeline = updateLineItemPipeline ?? throw new ArgumentNullException(nameof(updateLineItemPipeline));
        }

        #region IPipeline implementation 
        /// <summary>
        /// Both lookups run before either null check, so the price group is read even when the
        /// basket is missing. SingleOrDefault throws if more than one row matches. The basket is
        /// returned whether or not the pipeline succeeded.
        /// </summary>
        public UpdateOrderLineOutput Execute(UpdateOrderLineInput model, CancellationToken token)
        {
            if (model == null) { throw new ArgumentNullException(nameof(model)); }

            // The Fetch chain loads order lines, their properties and the basket's properties
            // together with the basket.
            var basket = _basketRepository.Select().FetchMany(x => x.OrderLines).ThenFetchMany(x => x.OrderProperties).FetchMany(x => x.OrderProperties).SingleOrDefault(b => b.BasketId == model.BasketId);
            var priceGroup = _priceGroupRepository.Select().SingleOrDefault(pg => pg.Guid == model.PriceGroupId);

            if (basket == null) { throw new BasketNotFoundException(nameof(basket)); }
            if (priceGroup == null) { throw new PriceGroupNotFoundException(nameof(priceGroup)); }

            var result = UpdateOrderLine(model, priceGroup, basket, token);
            return new UpdateOrderLineOutput
            {
                Success = result == PipelineExecutionResult.Success,
                Basket = basket
            };
        }
        #endregion
        #region Private Helper Functions 
        private PipelineExecutionResult UpdateOrderLine(UpdateOrderLineInput input, PriceGroup priceGroup, PurchaseOrder basket, CancellationToken token)
        {
            // The line must belong to this basket; a line Guid from another basket throws as not
            // found.
            var orderLine = basket.OrderLines.FirstOrDefault(p => p.Guid == input.OrderLineId);
            if (orderLine == null)
            {
                throw new OrderLineNotFoundException($"OrderLine with id {input.OrderLineId} not found on basket {basket.BasketId}");
            }

            // Because the request starts from the line's current quantity, input without a
            // Quantity entry leaves the quantity unchanged. Price and VatRate stay unset unless
            // they are supplied.
            var updatedLineItemRequest = new UpdateLineItemRequest
            {
                OrderLine = orderLine,
                Quantity = orderLine.Quantity,
                AssertHasBasket = false,
                PriceGroupGuid = priceGroup.Guid
            };

            // Keys match case-insensitively, so {"quantity": 3} sets Quantity to 3. If several
            // keys differ only in case, the first one enumerated wins. A JSON null has no value
            // and throws UnexpectedPipelineException.
            var quantityKey = input.Properties.Keys.FirstOrDefault(k => k.Equals(nameof(updatedLineItemRequest.Quantity), StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(quantityKey) && input.Properties.TryGetValue(quantityKey, out var quantityJToken))
            {
                if (!quantityJToken.Value<int?>().HasValue)
                {
                    throw new UnexpectedPipelineException("Quantity is not valid");
                }

                updatedLineItemRequest.Quantity = quantityJToken.Value<int>();
            }

            // nameof makes the key "Price"; a value such as 12.5 becomes the request price, and
            // null throws.
            var priceKey = input.Properties.Keys.FirstOrDefault(k => k.Equals(nameof(updatedLineItemRequest.Price), StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(priceKey) && input.Properties.TryGetValue(priceKey, out var priceJToken))
            {
                if (!priceJToken.Value<decimal?>().HasValue)
                {
                    throw new UnexpectedPipelineException("Price is not valid");
                }

                updatedLineItemRequest.Price = priceJToken.Value<decimal>();
            }

            // The key is matched by the literal name VATRate, case-insensitively; "vatrate": 0.25
            // sets VatRate to 0.25, and null throws.
            var vatRateKey = input.Properties.Keys.FirstOrDefault(k => k.Equals("VATRate", StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(vatRateKey) && input.Properties.TryGetValue(vatRateKey, out var vatRateJToken))
            {
                if (!vatRateJToken.Value<decimal?>().HasValue)
                {
                    throw new UnexpectedPipelineException("VATRate is not valid");
                }

                updatedLineItemRequest.VatRate = vatRateJToken.Value<decimal>();
            }


            // The outcome of this call is not read; only the later basket pipeline's result
            // reaches the output.
            _updateLineItemPipeline.Execute(new UpdateLineItemPipelineArgs(updatedLineItemRequest, new UpdateLineItemResponse()));

            // Cancellation is checked only here, after the line-item pipeline has run and before
            // the basket pipeline starts.
            token.ThrowIfCancellationRequested();

            // new CultureInfo throws for a null or unknown CultureCode, and that happens after the
            // line update.
            var request = new BasketRequest
            {
                Culture = new CultureInfo(input.CultureCode),
                PriceGroupGuid = priceGroup.Guid,
                PurchaseOrder = basket
            };

            // The basket pipeline gets the same basket instance that Execute returns, so its
            // changes show in the output.
            return _basketPipeline.Execute(new BasketPipelineArgs(request, new BasketResponse()));
        }
        #endregion 
    }
}
