  /*
   * Sets the order-level Discount to the rounded sum of AmountOffTotal over discounts that target
   * no order line and appear in no shipment's Discounts.
   */
  using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderDiscountTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculateOrderDiscountTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }

    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      // Example: A (10 off, no lines), B (5 off, no lines but listed on a shipment) and C (3 off,
      // with lines) leave only A, giving 10.
      var orderLevelDiscounts = purchaseOrder.Discounts.Where(x => x.OrderLines.Count == 0).ToList();
      orderLevelDiscounts = orderLevelDiscounts.Where(x => purchaseOrder.Shipments.Count(y => y.Discounts.Contains(x)) == 0).ToList();
      
      var orderDiscount = _roundingService.Round(orderLevelDiscounts.Sum(x => x.AmountOffTotal));
      purchaseOrder.Discount = orderDiscount;
      return PipelineExecutionResult.Success;
    }
  }
}
