using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Basket
{
    /// <summary>
    /// Executes the task to calculate totals for all shipments
    /// </summary>
    public class CalculateShippingTotalTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Executes the pipeline on specified PurchaseOrder
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            decimal shippingTotal = 0;
            // Sums ShipmentTotal, so shipment totals must be computed first. With no shipments the
            // total is 0. Math.Round rounds midpoints to even by default.
            purchaseOrder.Shipments.ForEach(x => shippingTotal += x.ShipmentTotal);

            //To avoid decimal precision problem in partial order refund #17447
            purchaseOrder.ShippingTotal = Math.Round(shippingTotal, 4);

            return PipelineExecutionResult.Success;
        }
    }
}
