/*
 * Sets DiscountTotal to the rounded sum of AmountOffTotal over every discount on the order,
 * including line and shipping discounts, unlike the order-level Discount, which excludes them.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderDiscountTotalTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderDiscountTotalTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.DiscountTotal =
                _roundingService.Round(purchaseOrder.Discounts.Sum(x => x.AmountOffTotal));

            return PipelineExecutionResult.Success;
        }
    }
}
