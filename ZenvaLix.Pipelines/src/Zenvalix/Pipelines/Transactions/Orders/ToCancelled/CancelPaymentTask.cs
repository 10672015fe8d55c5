/*
 * Cancels a purchase order's payments with status id 10000002 or 10000003. Each payment goes
 * through its payment method's service, and the payment that CancelPayment returns is saved.
 * SetPurchaseOrderStatus then checks the processed payments. Unless every one has status 10000004
 * or 10000005, it moves the order to status 1000000 through the order service and saves the order.
 * Both virtual methods can be overridden to change the selection or the status rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Orders.ToCancelled
{
    public class CancelPaymentTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IOrderService _orderService;

        public CancelPaymentTask(IOrderService orderService)
        {
            _orderService = orderService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // ToList fixes the selection once, so status changes during cancellation cannot alter
            // which payments are processed, and the status check sees the same list.
            var paymentsProcessed = GetPaymentsForCancellation(purchaseOrder).ToList();

            foreach (var payment in paymentsProcessed)
            {
                var paymentMethodService = payment.PaymentMethod.GetPaymentMethodService();

                if (paymentMethodService == null)
                {
                    // Throws on the first payment that has no service. Payments earlier in the
                    // list are already cancelled and saved.
                    throw new NullReferenceException("IPaymentMethodService cannot be null.");
                }

                paymentMethodService.CancelPayment(payment).Save();
            }

            SetPurchaseOrderStatus(purchaseOrder, paymentsProcessed);

            return PipelineExecutionResult.Success;
        }

        protected virtual IEnumerable<Payment> GetPaymentsForCancellation(PurchaseOrder subject) {
            return subject.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 || 
                                               x.PaymentStatus.PaymentStatusId == 10000003);
        }
 
        protected virtual void SetPurchaseOrderStatus(PurchaseOrder subject, IList<Payment> paymentsProcessed)
        {
            // All is true for an empty list, so an order with no payments in 10000002 or 10000003
            // keeps its status.
            if (!paymentsProcessed.All(x => x.PaymentStatus.PaymentStatusId == 10000004 ||
                                            x.PaymentStatus.PaymentStatusId == 10000005))
            {
                var orderStatus = OrderStatus.Get(1000000);

                _orderService.ChangeOrderStatus(subject, orderStatus);

                subject.Save();
            }
        }
    }
}
