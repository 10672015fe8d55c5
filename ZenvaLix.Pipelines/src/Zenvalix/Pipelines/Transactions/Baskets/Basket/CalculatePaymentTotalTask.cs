/*
 * Sums fees and tax over every payment and subtracts the remaining discount left by earlier tasks.
 * It clamps the result at zero and stores it, rounded, as the order's payment total.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Transactions.Baskets.Basket.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculatePaymentTotalTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculatePaymentTotalTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            decimal remainingDiscount = purchaseOrder.GetRemainingDiscount();
            decimal paymentTotal = 0;
            foreach (Payment x in purchaseOrder.Payments)
            {
                paymentTotal += x.FeeTotal.GetValueOrDefault(0.0M) + x.Tax.GetValueOrDefault(0.0M);
            }
            paymentTotal -= remainingDiscount;
            // Writes back the negated discount. GetRemainingDiscount returns 0 for any value not
            // above zero, so later readers see no discount left.
            purchaseOrder.SetRemainingDiscount(remainingDiscount * -1);
            // Example: fees 10 plus tax 2.5 minus a discount of 20 gives -7.5, which becomes 0.
            if (paymentTotal < 0M)
            {
                paymentTotal = 0;
            }
            purchaseOrder.PaymentTotal = _roundingService.Round(paymentTotal);
            return PipelineExecutionResult.Success;
        }
    }
}
