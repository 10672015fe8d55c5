/*
 * Sets each order line's Total to price times quantity plus per-unit VAT times quantity, minus the
 * line's Discount, rounded to four places. For example, price 10, VAT 2.5, quantity 2 and discount
 * 3 give 20 + 5 − 3 = 22.
 */
using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderLineTotalsTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            foreach (OrderLine orderLine in purchaseOrder.OrderLines)
            {
                decimal total = orderLine.Price*orderLine.Quantity + orderLine.VAT*orderLine.Quantity - orderLine.Discount;
                orderLine.Total = Math.Round(total, 4);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
