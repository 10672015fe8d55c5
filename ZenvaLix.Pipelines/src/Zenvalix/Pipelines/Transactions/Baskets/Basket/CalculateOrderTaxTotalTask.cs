  /*
   * Sets the order's tax total to the order VAT plus the tax on every shipment and payment, with a
   * missing order VAT or payment tax counted as zero. It reads values set by the VAT total and
   * payment tax tasks.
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
      // Shipment tax is added without a null check, unlike payment tax.
      var shippingTax = purchaseOrder.Shipments.Sum(x => x.Tax);
      var paymentTax = purchaseOrder.Payments.Sum(x => x.Tax.GetValueOrDefault());
      
      // The sum is rounded once, so it can differ from adding parts that were each rounded.
      var taxTotal = _roundingService.Round(purchaseOrder.VAT.GetValueOrDefault() + shippingTax + paymentTax);
      
      purchaseOrder.TaxTotal = taxTotal;
      return PipelineExecutionResult.Success;
    }
  }
}
