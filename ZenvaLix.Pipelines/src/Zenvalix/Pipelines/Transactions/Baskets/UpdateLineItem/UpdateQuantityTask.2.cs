/*
 * Copies the requested quantity onto the order line only when it is positive. A zero or negative
 * request leaves the line's quantity as it was, without clamping it.
 */
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class UpdateQuantityTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if(subject.Request.Quantity > 0)
            {
                subject.Request.OrderLine.Quantity = subject.Request.Quantity;
            }
            
            return new PipelineExecutionResult();
        }
    }
}
