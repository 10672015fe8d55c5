/*
 * Caps each line's Discount. A missing Total sets Discount to zero, and a Discount above price
 * plus VAT times quantity is replaced by Total.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class EnsureOrderLinesDiscountNotExceedTheOrderLinesTotalTask : IPipelineTask<PurchaseOrder>
  {
    public PipelineExecutionResult Execute(PurchaseOrder subject)
    {
      foreach(var orderLine in subject.OrderLines)
      {
        var orderLineTotal = (orderLine.Price + orderLine.VAT) * orderLine.Quantity;
        
        if(!orderLine.Total.HasValue || orderLineTotal < orderLine.Discount)
        {
          orderLine.Discount = orderLine.Total.GetValueOrDefault();
        }
      }

      return PipelineExecutionResult.Success;
    }
  }
}
