/*
 * Removes one order line from a basket and reports whether that worked, returning the basket
 * itself for the caller to read. Execute batches the basket and price group lookups and throws a
 * not-found exception for either one. RemoveFromBasket then finds the line on the loaded basket
 * and runs the line-item update pipeline with a quantity of -1. Only when that update succeeds
 * does it run the basket pipeline to process the changed basket. The returned Success flag
 * reflects whichever pipeline ran last.
 */
using System;
using System.Linq;
using System.Threading;
using NHibernate.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Headless.Application.Exceptions;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Domain;
using ZenvaLix.NHibernate;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Basket;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Headless.Infrastructure.Services.Pipelines
{
    public class DeleteOrderLineLegacyPipeline : IDeleteOrderLinePipeline
    {
        private readonly IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> _basketPipeline;
        private readonly IRepository<PurchaseOrder> _basketRepository;
        private readonly IRepository<PriceGroup> _priceGroupRepository;
        private readonly IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> _updateLineItemPipeline;

        public DeleteOrderLineLegacyPipeline(IRepository<PurchaseOrder> basketRepository,
            IRepository<PriceGroup> priceGroupRepository,
            IPipeline<IPipelineArgs<BasketRequest, BasketResponse>> basketPipeline,
            IPipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>> updateLineItemPipeline)
        {
            // Every dependency is checked here, so a missing registration fails when the object is
            // built rather than on the first request.
            _basketRepository = basketRepository ?? throw new ArgumentNullException(nameof(basketRepository));
            _priceGroupRepository = priceGroupRepository ?? throw new ArgumentNullException(nameof(priceGroupRepository));;
            _basketPipeline = basketPipeline ?? throw new ArgumentNullException(nameof(basketPipeline));;
            _updateLineItemPipeline = updateLineItemPipeline ?? throw new ArgumentNullException(nameof(updateLineItemPipeline));;
        }

        public DeleteOrderLineOutput Execute(DeleteOrderLineInput model, CancellationToken token)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            //Fetch results
            var basket = _basketRepository.Select().ToFutureValue(val => val.SingleOrDefault(b => b.BasketId == model.BasketId));
            // Both lookups are NHibernate futures. They are sent together when basket.Value is
            // first read, and SingleOrDefault throws on duplicate matches.
            var priceGroup = _priceGroupRepository.Select().ToFutureValue(val => val.SingleOrDefault(pg => pg.Guid == model.PriceGroupId));

            //Handle results
            if (basket.Value == null) throw new BasketNotFoundException(nameof(basket));
            if (priceGroup.Value == null) throw new PriceGroupNotFoundException(nameof(priceGroup));

            // The same basket instance is passed through both pipelines and returned below, so the
            // caller sees any changes they made to it.
            var resultBasketPipelineResult = RemoveFromBasket(model, priceGroup.Value, basket.Value, token);
            return new DeleteOrderLineOutput
            {
                Success = resultBasketPipelineResult == PipelineExecutionResult.Success,
                Basket = basket.Value
            };
        }

        private PipelineExecutionResult RemoveFromBasket(DeleteOrderLineInput input, PriceGroup priceGroup, PurchaseOrder basket, CancellationToken token)
        {
            // The line is looked up among the basket's own order lines, so an id that belongs to a
            // different basket is reported as not found.
            var orderLine = basket.OrderLines.FirstOrDefault(p => p.Guid == input.LineId);
            if (orderLine == null) throw new OrderLineNotFoundException($"OrderLine with id {input.LineId} not found on basket {basket.BasketId}");

            // The request passes the line with quantity -1 and AssertHasBasket set to false; the
            // price group is the one validated in Execute.
            var lineItemPipelineRequest = new UpdateLineItemRequest
            {
                OrderLine = orderLine,
                Quantity = -1,
                AssertHasBasket = false,
                PriceGroupGuid = priceGroup.Guid
            };

            var lineItemResult = _updateLineItemPipeline.Execute(new UpdateLineItemPipelineArgs(lineItemPipelineRequest,
                new UpdateLineItemResponse()));
            // Any non-Success result is handed back as is, so the basket pipeline is skipped and
            // Execute reports Success as false.
            if (lineItemResult != PipelineExecutionResult.Success) return lineItemResult;

            // Cancellation is checked only after the line update has run, so a cancel at this
            // point does not undo that update.
            token.ThrowIfCancellationRequested();
            // new CultureInfo throws if CultureCode is null or is not a culture name the runtime
            // recognises.
            var basketPipelineRequest = new BasketRequest
            {
                Culture = new System.Globalization.CultureInfo(input.CultureCode),
                PriceGroupGuid = priceGroup.Guid,
                PurchaseOrder = basket,
            };
            var basketPipelineResponse = new BasketResponse();

            // This result is returned without any check, so an Error here becomes Success = false
            // instead of an exception.
            var basketPipelineResult = _basketPipeline.Execute(new BasketPipelineArgs(basketPipelineRequest, basketPipelineResponse));

            return basketPipelineResult;
        }
    }
}
