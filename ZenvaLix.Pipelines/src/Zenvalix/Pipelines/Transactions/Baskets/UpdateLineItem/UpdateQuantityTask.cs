/*
 * Sets the order line's quantity to the requested value only when that value is positive. Zero or
 * negative values leave the quantity unchanged, since RemoveOrderLineTask handles them.
 */
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class UpdateQuantityTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if (subject.Request.Quantity > 0)
                subject.Request.OrderLine.Quantity = subject.Request.Quantity;

            return PipelineExecutionResult.Continue;
        }
    }
}
