/*
 * Sets each payment's FeeTotal to a percentage of its gross amount plus a fixed fee, rounded.
 * Example: gross 200, FeePercentage 2.5 and Fee 1 give 5 + 1 = 6.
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
                // FeePercentage is a whole-number percent, which is why it is divided by 100.
                payment.FeeTotal = _roundingService.Round(payment.GrossAmount.GetValueOrDefault() * (payment.FeePercentage / 100) + payment.Fee);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
