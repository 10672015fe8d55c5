/*
 * Taxes each payment's fee total using the price group of the payment method's fee for the billing
 * currency, and records both the rate and the rounded tax.
 */
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
using ZenvaLix;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculatePaymentTaxTask : IPipelineTask<PurchaseOrder>
    {
        private readonly ITaxService _taxService;
        private readonly IRoundingService _roundingService;

        public CalculatePaymentTaxTask(ITaxService taxService, IRoundingService roundingService)
        {
            _taxService = taxService;
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            foreach (var payment in purchaseOrder.Payments)
            {
                var pg = payment.PaymentMethod.GetFeeForCurrency(purchaseOrder.BillingCurrency).PriceGroup;

                // A payment whose fee has no price group keeps its previous TaxRate and Tax.
                if (pg != null)
                {
                    payment.TaxRate = pg.VATRate;

                    // Tax is charged on FeeTotal only, not on the gross amount, so the fee task
                    // needs to have run first.
                    payment.Tax = _roundingService.Round(_taxService.CalculateTax(pg, new Money(payment.FeeTotal.GetValueOrDefault(), purchaseOrder.BillingCurrency)).Value);
                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
