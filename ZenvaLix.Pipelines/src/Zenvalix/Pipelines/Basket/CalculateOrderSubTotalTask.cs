/*
 * Computes SubTotal as the sum of each line's price times quantity minus its Discount, each
 * rounded to four places, less the order-level Discount.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines.Basket.Extensions;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderSubTotalTask : IPipelineTask<PurchaseOrder>
    {

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.SubTotal = 0;
            purchaseOrder.OrderLines.ForEach(x => purchaseOrder.SubTotal += Math.Round(((x.Price * x.Quantity) - x.Discount), 4));
            purchaseOrder.SubTotal -= purchaseOrder.Discount ?? 0;
            // Runs before the clamp, so the negated subtotal keeps any overshoot: a subtotal of −5
            // stores 5 as the remaining discount, and a subtotal of 30 stores −30.
            purchaseOrder.SetRemainingDiscount((purchaseOrder.SubTotal ?? 0)*-1);
            if(purchaseOrder.SubTotal < 0)
            {
                purchaseOrder.SubTotal = 0;
            }
            return PipelineExecutionResult.Success;
        }

    }
}
