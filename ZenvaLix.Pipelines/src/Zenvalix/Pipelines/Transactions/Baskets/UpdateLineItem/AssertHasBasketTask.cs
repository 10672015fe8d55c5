/*
 * Guards the line-item update by checking HasBasket on the injected order context. It throws the
 * UserHasNoBasket message as an ArgumentException when that is false.
 */
using System;
using ZenvaLix.Api;
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Xslt.Resources;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    /// <summary>
    /// Stops the update with an exception when the current order context has no basket.
    /// </summary>
    public class AssertHasBasketTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        private readonly IOrderContext _orderContext;
        
        public AssertHasBasketTask(IOrderContext orderContext)
        {
            _orderContext = orderContext;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            // The request is never read, so no caller can skip this check for a single update.
            if (!_orderContext.HasBasket)
                throw new ArgumentException(ErrorMessages.UserHasNoBasket);

            // With a basket present, the subject is left unchanged and Continue is returned.
            return PipelineExecutionResult.Continue;
        }
    }
}
