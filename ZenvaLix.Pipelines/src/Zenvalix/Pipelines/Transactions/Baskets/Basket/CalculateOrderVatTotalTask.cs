  /*
   * Sets the order VAT. With an order-level Discount above zero, it applies the first line's
   * VATRate to SubTotal. Otherwise it sums per-unit line VAT times quantity and rounds the result.
   */
  using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderVatTotalTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculateOrderVatTotalTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }

    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      // This throw comes first, so the single-rate path below runs only when the lines do not use
      // differentiated tax.
      if (purchaseOrder.UsesDifferentiatedTax() && purchaseOrder.Discount > 0)
      {
        throw new InvalidOperationException(
          "Purchase order VAT cannot be accurately calculated when using different VAT rate per item combined with order level discounts. Make sure that any Awards apply to all order lines when differentiated VAT is being used by using extension method PurchaseOrder.UsesDifferentiatedVat() in your Award's Apply method.");
      }

      if (purchaseOrder.Discount > 0)
      {
        if (purchaseOrder.SubTotal != null && (purchaseOrder.OrderLines.FirstOrDefault() != null))
        {
          // Example: SubTotal 80 with a first-line rate of 0.25 gives 20; this value is not
          // rounded.
          purchaseOrder.VAT = purchaseOrder.SubTotal * (purchaseOrder.OrderLines.First().VATRate);
        }
        return PipelineExecutionResult.Success;
      }

      // A null Discount fails both checks above and lands here; starting at zero keeps the
      // nullable sum from staying null.
      purchaseOrder.VAT = 0;
      purchaseOrder.OrderLines.ForEach(x => purchaseOrder.VAT = purchaseOrder.VAT + (x.VAT * x.Quantity));
      purchaseOrder.VAT = _roundingService.Round(purchaseOrder.VAT.GetValueOrDefault());
      return PipelineExecutionResult.Success;
    }
  }
}
