/*
 * Sets each shipment's total to price minus discount plus tax, rounded. It reads values written by
 * the shipping discount and tax tasks, so the totals reflect them only when this task runs after
 * both.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateShippingTotalForShipmentsTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateShippingTotalForShipmentsTask(IRoundingService roundingService)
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
            foreach (Shipment shipment in purchaseOrder.Shipments)
            {
                // Example: price 50, discount 10 and tax 8 give 48. A null discount counts as 0.
                decimal shippingTotal = shipment.ShipmentPrice - (shipment.ShipmentDiscount?? 0) + shipment.Tax;
                shipment.ShipmentTotal = _roundingService.Round(shippingTotal);
            }
            return PipelineExecutionResult.Success;
        }
    }
}
