  /*
   * Builds SubTotal from each line's rounded price times quantity less its line Discount, minus
   * the order-level Discount, then passes the negated result to SetRemainingDiscount.
   */
  using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines.Transactions.Baskets.Basket.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderSubTotalTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculateOrderSubTotalTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }
    
    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      // Starts at zero because adding to a null SubTotal would keep it null.
      purchaseOrder.SubTotal = 0;
      
      purchaseOrder.OrderLines.ForEach(x => purchaseOrder.SubTotal = purchaseOrder.SubTotal + _roundingService.Round(x.Price * x.Quantity - x.Discount));
      purchaseOrder.SubTotal = purchaseOrder.SubTotal - purchaseOrder.Discount.GetValueOrDefault();
      // Example: lines worth 50 and an order Discount of 60 give SubTotal -10 and pass 10.
      purchaseOrder.SetRemainingDiscount(purchaseOrder.SubTotal.GetValueOrDefault() * -1m);
      
      return PipelineExecutionResult.Success;
    }
  }
}
