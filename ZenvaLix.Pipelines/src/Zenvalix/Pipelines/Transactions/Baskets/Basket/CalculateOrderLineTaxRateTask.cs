  /*
   * Corrects each line's VATRate from its per-unit VAT divided by price less unit discount, but
   * only when they differ by more than 0.005.
   */
  using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculateOrderLineTaxRateTask : IPipelineTask<PurchaseOrder>
  {
    private static readonly decimal Threshhold = 0.005m; //0.5%
    
    public PipelineExecutionResult Execute(PurchaseOrder subject)
    {
      foreach (var orderLine in subject.OrderLines)
      {
        var priceWithoutVAT = orderLine.Price - orderLine.UnitDiscount.GetValueOrDefault();
        
        // A zero discounted price is skipped, which avoids a decimal divide by zero and leaves
        // that line's rate as it was.
        if (priceWithoutVAT !=decimal.Zero)
        {
          // Example: VAT 20 on Price 100 less 20 gives 0.25; a stored 0.2 is replaced, a stored
          // 0.248 is kept.
          var taxRateCalculated = orderLine.VAT / priceWithoutVAT;
          taxRateCalculated = decimal.Round(taxRateCalculated, 4);
          
          if(Math.Abs(orderLine.VATRate-taxRateCalculated) > Threshhold)
          {
            orderLine.VATRate = taxRateCalculated;
          }
        }
      }

      return PipelineExecutionResult.Success;
    }
  }
}
