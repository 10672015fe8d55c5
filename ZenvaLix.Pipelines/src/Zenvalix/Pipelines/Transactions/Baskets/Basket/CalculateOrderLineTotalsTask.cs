  /*
   * Sets each order line's total from its unit price, unit VAT, quantity and line discount, and
   * rounds each total separately through the rounding service.
   */
  using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderLineTotalsTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculateOrderLineTotalsTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }
    
    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      foreach (var orderLine in purchaseOrder.OrderLines)
      {
        // Price and VAT are per unit, but the discount is already for the whole line quantity.
        var orderLineTotal = orderLine.Price * orderLine.Quantity + orderLine.VAT * orderLine.Quantity - orderLine.Discount;
        
        // Example: a price of 10, VAT of 2.5, a quantity of 3 and a discount of 6 give 30 + 7.5 -
        // 6 = 31.5 before rounding.
        orderLine.Total = _roundingService.Round(orderLineTotal);
      }
      
      return PipelineExecutionResult.Success;
    }
  }
}
