/*
 * Spreads each line-bound discount over its lines as per-unit discounts, then caps each at the
 * line price and rounds it. Every line's UnitDiscount is reset first, so a repeated run does not
 * stack amounts, and a line in several discounts accumulates a share from each.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderLinesUnitDiscountsTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderLinesUnitDiscountsTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.OrderLines.ForEach(x => x.UnitDiscount = 0);

            foreach (var discount in purchaseOrder.Discounts.Where(x=>x.OrderLines.Count > 0))
            {
                var totalOrderLinesSum = discount.OrderLines.Sum(orderLine => orderLine.Price * orderLine.Quantity);
                foreach (var discountOrderLine in discount.OrderLines)
                {

                    // The share is unit price over the lines' full value, so share times quantity
                    // sums to the discount, and a zero total gives no share. Example: A is price
                    // 10 qty 2 and B is price 20 qty 1, for a total of 40; with 8 off, A gets 2
                    // per unit and B gets 4.
                    var percent = totalOrderLinesSum > 0 ? discountOrderLine.Price / totalOrderLinesSum : 0;

                    discountOrderLine.UnitDiscount = discountOrderLine.UnitDiscount + discount.AmountOffTotal * percent;
                }
            }

            foreach (var orderLine in purchaseOrder.OrderLines)
            {
                if (orderLine.UnitDiscount > orderLine.Price)
                {
                    orderLine.UnitDiscount = orderLine.Price;
                }

                orderLine.UnitDiscount = _roundingService.Round(orderLine.UnitDiscount.GetValueOrDefault());
            }

            return PipelineExecutionResult.Success;
        }
    }
}
