/*
 * Computes each payment's fee through its payment method's service and stores the result on that
 * payment.
 */
using System.Linq;
using ZenvaLix.Entities;
using ZenvaLix.Transactions.Payments;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculatePaymentFeesTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            foreach (var payment in subject.Payments)
            {
                // Single throws unless the payment has exactly one method, which ends the task.
                var paymentMethod = payment.PaymentMethods.Single();
                var fee = paymentMethod.GetPaymentMethodService().CalculatePaymentFee(new PaymentRequest(subject, payment));

                payment.FeeTotal = fee.Value;
                // Saving happens per payment, so a later failure leaves earlier payments already
                // saved.
                payment.Save();
            }
            return PipelineExecutionResult.Success;
        }
    }
}
