using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Basket {
    /// <summary>
    /// Reduces payments so the counted payments no longer exceed the order total.
    /// </summary>
    public class DecrementPaymentsTask : IPipelineTask<PurchaseOrder> {

        /// <summary>
        /// Gets the payment list shell be decremented
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        protected virtual IList<Payment> GetPaymentDecrementList(PurchaseOrder purchaseOrder) {
            return purchaseOrder.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 || x.PaymentStatus.PaymentStatusId == 1).ToList();
        }

        /// <summary>
        /// Gets the payment list whose amounts are summed
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        protected virtual IList<Payment> GetPaymentSumList(PurchaseOrder purchaseOrder) {
            return purchaseOrder.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 || x.PaymentStatus.PaymentStatusId == 1 || x.PaymentStatus.PaymentStatusId == 10000003).ToList();
        }

        /// <summary>
        /// Executes the pipeline on specified PurchaseOrder
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder) {
            // A null OrderTotal counts as 0, so every counted payment becomes overpayment.
            decimal orderTotal = purchaseOrder.OrderTotal ?? 0;

            // The sum list has one more status than the decrement list. Those payments count
            // toward the total but are never reduced.
            var paymentToKeep = GetPaymentSumList(purchaseOrder);
            decimal paymentTotalAmount = paymentToKeep.Sum(p => p.Amount);

            // If payments equal the total exactly, nothing changes.
            if (paymentTotalAmount > orderTotal) {

                var payments = GetPaymentDecrementList(purchaseOrder);
                decimal overPaymentAmount = paymentTotalAmount - orderTotal;

                // Payments are reduced in list order, and earlier ones are zeroed first. Example:
                // total 40, payments 10 and 50, overpayment 20. The first becomes 0, the second
                // 40. If the reducible payments are smaller than the overpayment, all become 0 and
                // the excess stays.
                foreach (var payment in payments) {

                    //Check if Payment amount is larger than the over payment amount then we subtract the overpayment amount from the payment.
                    if (payment.Amount >= overPaymentAmount) {
                        payment.Amount = payment.Amount - overPaymentAmount;
                        break;
                    }
                    overPaymentAmount = overPaymentAmount - payment.Amount; //Subtract payment amount from overpayment amount to make the inner loop 
                    payment.Amount = 0;

                }
            }
            return PipelineExecutionResult.Success;
        }
    }
}
