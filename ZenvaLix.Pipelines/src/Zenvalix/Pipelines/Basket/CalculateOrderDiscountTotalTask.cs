/*
 * Sets the order's discount total to the sum of every discount's amount off the total, rounded to
 * four decimals; with no discounts the total becomes zero.
 */
using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderDiscountTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.DiscountTotal = Math.Round(purchaseOrder.Discounts.Sum(x => x.AmountOffTotal), 4);
            return PipelineExecutionResult.Success;
        }
    }
}
