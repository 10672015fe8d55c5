  /*
   * Pipeline step that hands the whole purchase order to the discount service's ApplyAwards and
   * reports success unless that call throws, so its effect shows only in what the service changes
   * on the order.
   */
  using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class ApplyAwardsTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IDiscountService _discountService;

    public ApplyAwardsTask(IDiscountService discountService)
    {
      _discountService = discountService;
    }

    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      _discountService.ApplyAwards(purchaseOrder);
      
      return PipelineExecutionResult.Success;
    }
  }
}
