/*
 * Sets each payment's TaxRate and rounded Tax from the price group of its method's fee in the
 * billing currency, taxing only FeeTotal, with a missing FeeTotal taxed as zero.
 */
using ZenvaLix.Catalog;
using ZenvaLix.EntitiesV2;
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
      foreach(var payment in purchaseOrder.Payments)
      {
        var priceGroup = payment.PaymentMethod.GetFeeForCurrency(purchaseOrder.BillingCurrency).PriceGroup;
        // Payments whose fee has no price group are skipped and keep their earlier TaxRate and
        // Tax.
        if (priceGroup != null)
        {
          payment.TaxRate = priceGroup.VATRate;
          payment.Tax = _roundingService.Round(_taxService.CalculateTax(priceGroup, new Money(payment.FeeTotal.GetValueOrDefault(), purchaseOrder.BillingCurrency.ISOCode)).Value);
        }
      }
      return PipelineExecutionResult.Success;
    }
  }
}
