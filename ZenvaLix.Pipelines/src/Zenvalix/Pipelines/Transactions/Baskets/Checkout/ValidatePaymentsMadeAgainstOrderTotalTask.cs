using System;
using System.Linq;
using System.Security;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    /// <summary>
    /// Validates that the payments submitted in the order adds the order total. Throws
    /// an exception if payments are made but do not cover the entire order total.
    /// </summary>
    /// <example>
    /// Order total is 100,00
    /// Payments made - 20,00, 55,00 and 25,00
    /// In total 100,00 
    /// 
    /// Payments made aganst order covers the entire order, and checkout succeeds.
    /// </example>
    public class ValidatePaymentsMadeAgainstOrderTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // Only payments with these two status ids count towards the total.
            var paymentsMade = subject.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 || x.PaymentStatus.PaymentStatusId == 10000003).Sum(x => x.Amount);
            // Example: total 100 with payments of 20 and 55 gives 75, which throws. A missing
            // total counts as zero, so any payment sum passes.
            if (paymentsMade < subject.OrderTotal.GetValueOrDefault())
            {
                throw new SecurityException(String.Format("Payment insufficient to cover order total for OrderGuid {0}. Please ensure that payments cover the entire value of the order before checking out. Payments made {1}. Order total {2}.", subject.OrderGuid, paymentsMade, subject.OrderTotal));
            }
            return PipelineExecutionResult.Success;
        }
    }
}
