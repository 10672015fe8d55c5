/*
 * Detaches a purchase order from its basket by setting BasketId to the empty GUID, then reports
 * success.
 */
using System;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Checkout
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
