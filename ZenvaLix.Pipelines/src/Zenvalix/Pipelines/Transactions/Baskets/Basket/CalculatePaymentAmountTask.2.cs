/*
 * Sets each payment's Amount to its gross amount plus fee total plus tax, with nulls as zero;
 * FeeTotal and Tax come from the fee and tax tasks, which need to run earlier.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculatePaymentAmountTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            foreach (Payment payment in purchaseOrder.Payments)
            {
                payment.Amount = payment.GrossAmount.GetValueOrDefault() + payment.FeeTotal.GetValueOrDefault() + payment.Tax.GetValueOrDefault();
            }

            return PipelineExecutionResult.Success;
        }
    }
}
