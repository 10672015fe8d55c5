/*
 * Spreads each discount that targets specific order lines over those lines as a per-unit
 * UnitDiscount. Each line's share is its unit price divided by the sum of price times quantity
 * across that discount's lines. Shares from several discounts add up on one line, and each line's
 * result is then capped at its unit price and rounded to four places.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderLinesUnitDiscountsTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // Reset first so that a rerun does not add onto earlier results.
            purchaseOrder.OrderLines.ForEach(x => x.UnitDiscount = 0);
            
            foreach (Discount discount in purchaseOrder.Discounts.Where(x => x.OrderLines.Count > 0))
            {
                decimal totalPriceForApplicableOrderLines = discount.OrderLines.Sum(orderLine => orderLine.Price * orderLine.Quantity);
                foreach (OrderLine orderLine in discount.OrderLines)
                {
                    // Example: line A has price 10 and quantity 2, and line B has price 20 and
                    // quantity 1, for a total of 40; a discount of 12 gives A 3 per unit and B 6
                    // per unit, so 6 + 6 = 12. A zero total makes every share 0, which avoids
                    // division by zero.
                    decimal percentageOfTotalPrice = totalPriceForApplicableOrderLines > 0 ? orderLine.Price / totalPriceForApplicableOrderLines : 0m;
                    orderLine.UnitDiscount += (discount.AmountOffTotal * percentageOfTotalPrice);
                }
            }

            foreach (OrderLine orderLine in purchaseOrder.OrderLines)
            {
                if (orderLine.UnitDiscount > orderLine.Price)
                {
                    orderLine.UnitDiscount = orderLine.Price;
                }
                orderLine.UnitDiscount = Math.Round(orderLine.UnitDiscount ?? 0m, 4);
            }
            
            return PipelineExecutionResult.Success;
        }
    }
}
