/*
 * Marks a checked-out order as placed by setting its status to NewOrder and stamping its
 * completion time, then always reports success.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class ConvertBasketToPurchaseOrderTask : IPipelineTask<PurchaseOrder>
    {

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Single throws unless exactly one NewOrder status exists.
            purchaseOrder.OrderStatus = OrderStatus.All().Where(x => x.OrderStatusId == (int)OrderStatusCode.NewOrder).Single();
            // DateTime.Now gives the server's local time, not UTC.
            purchaseOrder.CompletedDate = DateTime.Now;

            return PipelineExecutionResult.Success;
        }
    }
}
