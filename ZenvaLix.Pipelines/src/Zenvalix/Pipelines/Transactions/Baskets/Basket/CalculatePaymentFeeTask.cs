/*
 * Sets each payment's fee total to a percentage of its gross amount plus a fixed fee, rounded per
 * payment, with a missing gross amount counted as zero.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{  
  public class CalculatePaymentFeeTask : IPipelineTask<PurchaseOrder>
  {
    private readonly IRoundingService _roundingService;

    public CalculatePaymentFeeTask(IRoundingService roundingService)
    {
      _roundingService = roundingService;
    }

    public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
    {
      foreach (var payment in purchaseOrder.Payments)
      {
        // FeePercentage is a percent, so 2.5 on a gross of 200 with a fixed fee of 1 gives 200 *
        // 0.025 + 1 = 6.
        payment.FeeTotal = _roundingService.Round((payment.GrossAmount.GetValueOrDefault() * (payment.FeePercentage/100)) + payment.Fee);
      }
      // An order with no payments is left unchanged and still succeeds.
      return PipelineExecutionResult.Success;
    }
  }
}
