  /*
   * Sets the order total to the payment total, shipping total, VAT and subtotal added together,
   * counts any missing part as zero, and rounds once.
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
      // VAT is added separately because the subtotal excludes tax.
      var orderTotal = purchaseOrder.PaymentTotal.GetValueOrDefault() + purchaseOrder.ShippingTotal.GetValueOrDefault() + purchaseOrder.VAT.GetValueOrDefault() + purchaseOrder.SubTotal.GetValueOrDefault();
      // No discount is subtracted here, because the subtotal already has the line and order
      // discounts taken off.
      purchaseOrder.OrderTotal = _roundingService.Round(orderTotal);
      
      return PipelineExecutionResult.Success;
    }
  }
}
