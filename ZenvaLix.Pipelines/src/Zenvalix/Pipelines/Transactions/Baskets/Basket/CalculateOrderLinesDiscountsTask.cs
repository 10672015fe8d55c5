  /*
   * Sets each line's Discount to its rounded UnitDiscount times Quantity, reading the UnitDiscount
   * that CalculateOrderLinesUnitDiscountsTask writes and counting a missing one as zero.
   */
  using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderLinesDiscountsTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculateOrderLinesDiscountsTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }

    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      foreach(var orderLine in purchaseOrder.OrderLines)
      {
        // Example: UnitDiscount 12 and Quantity 2 give 24.
        orderLine.Discount = _roundingService.Round(orderLine.UnitDiscount.GetValueOrDefault() * orderLine.Quantity);
      }
      return PipelineExecutionResult.Success;
    }
  }
}
