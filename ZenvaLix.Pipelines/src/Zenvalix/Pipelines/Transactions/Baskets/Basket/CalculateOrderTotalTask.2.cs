/*
 * Sets OrderTotal to the rounded sum of payment total, shipping total, order VAT and subtotal,
 * with each null counted as zero.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderTotalTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderTotalTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // The subtotal used here has already had the order-level discount taken off by the
            // subtotal task.
            var orderTotal = purchaseOrder.PaymentTotal.GetValueOrDefault() +
                            purchaseOrder.ShippingTotal.GetValueOrDefault() + purchaseOrder.VAT.GetValueOrDefault() +
                            purchaseOrder.SubTotal.GetValueOrDefault();

            // calculate totals for orders
            purchaseOrder.OrderTotal = _roundingService.Round(orderTotal);

            return PipelineExecutionResult.Success;
        }
    }
}
