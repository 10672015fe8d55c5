/*
 * Turns each line's per-unit discount into a whole-line Discount by multiplying it by quantity and
 * rounding, with a null unit discount counted as zero. Example: unit discount 1.25 and quantity 4
 * give 5.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderLinesDiscountsTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderLinesDiscountsTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            foreach (var orderLine in purchaseOrder.OrderLines)
            {
                orderLine.Discount = _roundingService.Round(orderLine.UnitDiscount.GetValueOrDefault() * orderLine.Quantity);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
