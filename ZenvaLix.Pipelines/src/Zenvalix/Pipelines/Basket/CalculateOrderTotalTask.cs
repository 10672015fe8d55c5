/*
 * Sets OrderTotal to PaymentTotal plus ShippingTotal plus VAT plus SubTotal, with each taken as 0
 * when null, rounded to four places. These fields are only read here, so the tasks that compute
 * them must run first.
 */
using System;
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            decimal orderTotal = purchaseOrder.PaymentTotal.GetValueOrDefault(0) + purchaseOrder.ShippingTotal.GetValueOrDefault(0) +
                                 purchaseOrder.VAT.GetValueOrDefault(0) + purchaseOrder.SubTotal.GetValueOrDefault(0);

            purchaseOrder.OrderTotal = Math.Round(orderTotal, 4);

            return PipelineExecutionResult.Success;
        }
    }
}
