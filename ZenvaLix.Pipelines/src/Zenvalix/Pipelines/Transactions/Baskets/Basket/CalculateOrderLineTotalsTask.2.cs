/*
 * Sets each line's Total to the rounded sum of unit price plus unit VAT, times quantity, minus the
 * line Discount. Example: price 10, VAT 2.5, quantity 3 and discount 6 give 30 + 7.5 - 6 = 31.5.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderLineTotalsTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderLineTotalsTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            foreach (var orderLine in purchaseOrder.OrderLines)
            {
                // Discount is already the whole-line amount, so it is not multiplied by quantity.
                decimal total = (orderLine.Price * orderLine.Quantity) + (orderLine.VAT * orderLine.Quantity) - orderLine.Discount;
                orderLine.Total = _roundingService.Round(total);
            }
            return PipelineExecutionResult.Success;
        }
    }
}
