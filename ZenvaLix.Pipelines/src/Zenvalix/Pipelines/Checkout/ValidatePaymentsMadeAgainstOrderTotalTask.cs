/*
 * Blocks checkout when the order's payments in PendingAuthorization or Authorized status add up to
 * less than the order total. It does this by throwing a SecurityException that names the order and
 * both amounts.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Pipelines;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Checkout
{
    public class ValidatePaymentsMadeAgainstOrderTotalTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            var paymentConfirmedByPaymentService = subject.Payments
                                .Where(x => x.PaymentStatus.PaymentStatusId == (int)PaymentStatusCode.PendingAuthorization ||
                                            x.PaymentStatus.PaymentStatusId == (int)PaymentStatusCode.Authorized)
                                .Sum(x => x.Amount);

            // A null OrderTotal counts as zero. For example, payments of 40 and 50 against a total
            // of 100 sum to 90, so the task throws.
            if (paymentConfirmedByPaymentService < subject.OrderTotal.GetValueOrDefault())
            {
                throw new System.Security.SecurityException(string.Format("Payment insufficient to cover order total for OrderGuid {0}. Please ensure that payments cover the entire value of the order before checking out. Payments made {1}. Order total {2}.", subject.OrderGuid, paymentConfirmedByPaymentService, subject.OrderTotal));
            }

            return PipelineExecutionResult.Success;
        }
    }
}
