using System;
using Zenvalix.Api;
using Zenvalix.Pipelines.UpdateLineItem;
using Zenvalix.Xslt.Resources;

namespace Zenvalix.Pipelines.Transactions.Baskets.UpdateLineItem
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
            if (!_orderContext.HasBasket)
                throw new ArgumentException(ErrorMessages.UserHasNoBasket);

            return PipelineExecutionResult.Continue;
        }
    }
}
