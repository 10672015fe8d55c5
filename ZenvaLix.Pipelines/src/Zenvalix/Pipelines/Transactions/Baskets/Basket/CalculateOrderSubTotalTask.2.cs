/*
 * Builds the subtotal from each line's rounded value after line discounts, then subtracts the
 * order-level Discount.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines.Transactions.Baskets.Basket.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderSubTotalTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderSubTotalTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Starting from zero matters, because adding to a null nullable decimal would leave it
            // null.
            purchaseOrder.SubTotal = 0;

            purchaseOrder.OrderLines.ForEach(x => purchaseOrder.SubTotal +=
                (_roundingService.Round(x.Price * x.Quantity - x.Discount)));

            purchaseOrder.SubTotal = purchaseOrder.SubTotal - (purchaseOrder.Discount ?? 0);
            // Passes the negated subtotal, which is positive only when discounts exceed the goods.
            // Example: lines of 30 and an order discount of 50 give a subtotal of -20, so 20 is
            // passed.
            purchaseOrder.SetRemainingDiscount((purchaseOrder.SubTotal ?? 0) * -1);

            return PipelineExecutionResult.Success;
        }
    }
}
