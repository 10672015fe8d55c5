/*
 * Sets PaymentTotal to the sum of all payment fees minus the remaining discount left by earlier
 * tasks, floored at 0 and rounded to four places. The negated result is stored as the new
 * remaining discount before the floor is applied.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.Basket.Extensions;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculatePaymentTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            decimal discount = purchaseOrder.GetRemainingDiscount();
            decimal? feeTotal = 0;
            foreach (Payment payment in purchaseOrder.Payments)
            {
                feeTotal += payment.FeeTotal;
            }
            feeTotal -= discount;
            // Example: fees of 3 against a remaining discount of 5 give −2, which stores 2 for
            // later tasks and sets PaymentTotal to 0.
            purchaseOrder.SetRemainingDiscount(feeTotal.Value *-1);
            if (feeTotal < 0)
            {
                feeTotal = 0;
            }

            purchaseOrder.PaymentTotal = Math.Round(feeTotal.GetValueOrDefault(0), 4);

            return PipelineExecutionResult.Success;
        }
    }
}
