/*
 * Removes the request's order line from its purchase order when the requested quantity is zero or
 * negative. A positive quantity leaves the line in place for the other tasks to update.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class RemoveOrderLineTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            if(subject.Request.Quantity <= 0)
            {
                subject.Request.OrderLine.PurchaseOrder.RemoveOrderLine(subject.Request.OrderLine);
            }
          
            return new PipelineExecutionResult();
        }
    }
}
