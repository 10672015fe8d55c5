/*
 * Sets TaxTotal to the order's VAT, taken as 0 when null, plus the Tax of every shipment, rounded
 * to four places. VAT is only read here, so it must already be set, for example by
 * CalculateOrderVatTotalTask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateOrderTaxTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            decimal shippingVat = purchaseOrder.Shipments.Sum(x => x.Tax);
            decimal total = purchaseOrder.VAT.GetValueOrDefault(0) + shippingVat;
            purchaseOrder.TaxTotal = Math.Round(total, 4);

            return PipelineExecutionResult.Success;
        }
    }
}
