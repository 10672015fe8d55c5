/*
 * Detaches the purchase order from its basket by setting BasketId to Guid.Empty, then always
 * reports success.
 */
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    public class ClearBasketInformationTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.BasketId = Guid.Empty;

            return PipelineExecutionResult.Success;
        }
    }
}
