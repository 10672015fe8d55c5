/*
 * Sets TaxTotal to the rounded sum of the order's VAT, every shipment's tax and every payment's
 * tax, counting null order VAT and null payment tax as zero.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateOrderTaxTotalTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateOrderTaxTotalTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }


        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            var shipmentTax = purchaseOrder.Shipments.Sum(x => x.Tax);
            // The payment tax task sets Tax only for payments whose fee has a price group, so
            // other payments count as zero here while their Tax is still null.
            var paymentTax = purchaseOrder.Payments.Sum(x => x.Tax ?? 0);

            // calculate taxtotal on order
            var orderTax = _roundingService.Round(purchaseOrder.VAT.GetValueOrDefault() + shipmentTax + paymentTax);

            purchaseOrder.TaxTotal = orderTax;

            return PipelineExecutionResult.Success;
        }
    }
}
