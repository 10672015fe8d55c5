using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class DecrementPaymentsTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Payments with these statuses will be decrement
        /// </summary>
        /// <param name="purchaseOrder"></param>
        /// <returns></returns>
        protected virtual IList<Payment> GetPaymentDecrementList(PurchaseOrder purchaseOrder)
        {
            // Only Ready and Pending payments are reduced.
            return purchaseOrder.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 || //Ready
                    x.PaymentStatus.PaymentStatusId == 1                   //Pending
                        )
                .ToList();
        }

        /// <summary>
        /// Payments with these statuses will be included in sum payment
        /// </summary>
        /// <param name="purchaseOrder"></param>
        /// <returns></returns>
        protected virtual IList<Payment> GetPaymentSumList(PurchaseOrder purchaseOrder)
        {
            return purchaseOrder.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 || //Ready
                    x.PaymentStatus.PaymentStatusId == 1 ||                    //Pending
                    x.PaymentStatus.PaymentStatusId == 10000003                //Authorized
                        )
                .ToList();
        }

        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            //make sure the Payment total does not exceed the order total.
            decimal orderTotal = purchaseOrder.OrderTotal ?? 0;
            // The sum also counts Authorized payments, which are never reduced.
            decimal paymentTotal = GetPaymentSumList(purchaseOrder).Sum(p => p.Amount);
            if (paymentTotal > orderTotal)
            {
                var decrementablePayments = GetPaymentDecrementList(purchaseOrder);

                // Payments 20 and 50 against a total of 40 give an excess of 30. The first drops
                // to 0 and the second to 40. Any excess larger than the reducible payments stays.
                decimal decrementAmount = paymentTotal - orderTotal;
                foreach (var payment in decrementablePayments)
                {
                    if (payment.Amount >= decrementAmount)
                    {
                        payment.Amount = payment.Amount - decrementAmount;
                        break;
                    }
                    decrementAmount = decrementAmount - payment.Amount;
                    payment.Amount = 0;
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
