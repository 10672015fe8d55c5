/*
 * Sets the order-level Discount to the sum of AmountOffTotal over discounts tied to no order line
 * and found in no shipment's Discounts, rounded to four places. Discounts attached to lines or
 * shipments are left out here because CalculateOrderLinesUnitDiscountsTask and
 * CalculateShippingDiscountTask spread them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderDiscountTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            //Order level excludes those already applied to orderlines
            List<Discount> orderDiscounts = purchaseOrder.Discounts.Where(x=>x.OrderLines.Count ==0).ToList();
            //remove shippingdiscounts
            orderDiscounts = orderDiscounts.Where(x=>purchaseOrder.Shipments.Where(y=>y.Discounts.Contains(x)).Count()==0).ToList();
            decimal discount = Math.Round(orderDiscounts.Sum(x => x.AmountOffTotal), 4);
            purchaseOrder.Discount = discount;
                
            return PipelineExecutionResult.Success;
        }
    }
}
