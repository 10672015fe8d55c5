/*
 * Marks a purchase order as a new order and records its completion time in local server time.
 */
using System;
using System.Linq;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Checkout
{
    public class ConvertBasketToPurchaseOrderTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Single throws unless exactly one status carries the NewOrder id.
            purchaseOrder.OrderStatus = OrderStatus.All().Where(x => x.OrderStatusId == (int)OrderStatusCode.NewOrder).Single();

            purchaseOrder.CompletedDate = DateTime.Now;

            return PipelineExecutionResult.Success;
        }
    }
}
