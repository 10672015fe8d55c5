using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Pipelines.Basket

{
    /// <summary>
    /// Calculates the discount of each order line from its unit discount and quantity.
    /// </summary>
    public class CalculateOrderLinesDiscountsTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            foreach (OrderLine orderLine in purchaseOrder.OrderLines)
            {
                // A missing unit discount counts as 0. For example, 1.25 off each of 3 units gives
                // 3.75.
                orderLine.Discount = Math.Round(orderLine.UnitDiscount.GetValueOrDefault() * orderLine.Quantity, 4);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
