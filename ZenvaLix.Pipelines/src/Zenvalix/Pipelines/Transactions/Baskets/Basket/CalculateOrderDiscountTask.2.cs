/*
 * Sets the order-level Discount to the rounded sum of AmountOffTotal over discounts that are tied
 * to no order line and to no shipment.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderDiscountTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderDiscountTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Line-bound discounts are left out here, because the unit-discount task spreads their
            // amounts over the lines instead.
            var discounts = purchaseOrder.Discounts.Where(x => x.OrderLines.Count == 0).ToList();

            // remove shipping discounts
            discounts = discounts.Where(x => purchaseOrder.Shipments.Count(y => y.Discounts.Contains(x)) == 0).ToList();

            // With no qualifying discounts the sum is zero, so Discount is set from zero rather
            // than left null.
            var discount = _roundingService.Round(discounts.Sum(x => x.AmountOffTotal));

            purchaseOrder.Discount = discount;

            return PipelineExecutionResult.Success;
        }
    }
}
