/*
 * Removes the request's order line from its purchase order when the requested quantity is zero or
 * negative. Positive quantities leave the line in place.
 */
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class RemoveOrderLineTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if (subject.Request.Quantity <= 0)
                subject.Request.OrderLine.PurchaseOrder.RemoveOrderLine(subject.Request.OrderLine);

            return PipelineExecutionResult.Continue;
        }
    }
}
