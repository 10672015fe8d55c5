/*
 * Adds up every shipment's ShipmentTotal into the order's rounded ShippingTotal, so the
 * per-shipment totals must be computed first.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateShippingTotalTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateShippingTotalTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            decimal shippingTotal = 0;

            // The lambda adds into the local variable through a closure, because ForEach returns
            // nothing. An order with no shipments gets 0, and totals of 48 and 12 give 60.
            purchaseOrder.Shipments.ForEach(x => shippingTotal += x.ShipmentTotal);

            purchaseOrder.ShippingTotal = _roundingService.Round(shippingTotal);

            return PipelineExecutionResult.Success;
        }
    }
}
