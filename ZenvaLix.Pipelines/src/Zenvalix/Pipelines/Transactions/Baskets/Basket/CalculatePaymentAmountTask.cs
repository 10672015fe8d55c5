  /*
   * Sets each payment's Amount to GrossAmount plus FeeTotal plus Tax, counting missing values as
   * zero, so it includes whatever Tax CalculatePaymentTaxTask has written by then.
   */
  using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculatePaymentAmountTask : IPipelineTask<PurchaseOrder>
  {
    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      foreach (var payment in purchaseOrder.Payments)
      {
        payment.Amount = payment.GrossAmount.GetValueOrDefault() + payment.FeeTotal.GetValueOrDefault() + payment.Tax.GetValueOrDefault();
      }
      return PipelineExecutionResult.Success;
    }
  }
}
