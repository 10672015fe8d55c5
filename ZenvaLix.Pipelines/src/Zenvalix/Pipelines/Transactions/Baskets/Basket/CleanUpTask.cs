using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Transactions.Baskets.Basket.Extensions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CleanUpTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Removes the carried discount property, so the next recalculation does not start from
            // an old remainder.
            purchaseOrder.ClearRemainingDiscount();
            return PipelineExecutionResult.Success;
        }

    }
}
