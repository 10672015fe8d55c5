  /*
   * Clamps a negative SubTotal, such as one left by an order discount larger than the lines, to
   * zero; a null SubTotal stays null.
   */
  using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class EnsureOrderDiscountsDoesNotExceedOrderSubTotal : IPipelineTask<PurchaseOrder>
  {
    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      if(purchaseOrder.SubTotal < decimal.Zero)
      {
        purchaseOrder.SubTotal = 0;
      }
      return PipelineExecutionResult.Success;
    }
  }
}
