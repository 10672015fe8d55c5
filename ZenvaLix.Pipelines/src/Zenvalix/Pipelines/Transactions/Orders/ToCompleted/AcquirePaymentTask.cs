/*
 * Acquires each of a purchase order's payments with status id 10000002 through its payment
 * method's service. The payment that AcquirePayment returns is saved through the payment
 * repository. SetPurchaseOrderStatus then loads order status 1000000 from the status repository
 * when any processed payment has a status other than 10000003. It applies that status through the
 * order service and saves the order through the purchase order repository. The selection and the
 * status rule are virtual, so subclasses can change them.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Orders.ToCompleted
{
    public class AcquirePaymentTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRepository<PurchaseOrder> _purchaseOrderRepository;
        private readonly IRepository<OrderStatus> _orderStatusRepository;
        private readonly IRepository<Payment> _paymentRepository;
        private readonly IOrderService _orderService;

        public AcquirePaymentTask(IRepository<PurchaseOrder> purchaseOrderRepository,
            IRepository<OrderStatus> orderStatusRepository,
            IRepository<Payment> paymentRepository, IOrderService orderService)
        {
            _purchaseOrderRepository = purchaseOrderRepository;
            _orderStatusRepository = orderStatusRepository;
            _paymentRepository = paymentRepository;
            _orderService = orderService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // ToList fixes the selection before acquiring, so status changes made during
            // acquisition cannot alter the list that is processed and later checked.
            var paymentsProcessed = GetPaymentsForAcquire(purchaseOrder).ToList();

            foreach (var payment in paymentsProcessed)
            {
                var paymentMethodService = payment.PaymentMethod.GetPaymentMethodService();

                Guard.Against.Null(paymentMethodService, "IPaymentMethodService cannot be null.");

                var processedPayment = paymentMethodService.AcquirePayment(payment);
                // The returned payment is the one saved. The status check still reads the objects
                // selected before acquisition.
                _paymentRepository.Save(processedPayment);
            }

            SetPurchaseOrderStatus(purchaseOrder, paymentsProcessed);

            return PipelineExecutionResult.Success;
        }

        protected virtual IEnumerable<Payment> GetPaymentsForAcquire(PurchaseOrder subject)
        {
            return subject.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002);
        }
 
        protected virtual void SetPurchaseOrderStatus(PurchaseOrder subject, IList<Payment> paymentsProcessed)
        {
            // Any is false for an empty list, so an order with no 10000002 payments keeps its
            // status. One selected payment still reading 10000002 after acquisition would trigger
            // the change.
            if(paymentsProcessed.Any(x => x.PaymentStatus.PaymentStatusId != 10000003))
            {
                var orderStatus = _orderStatusRepository.Get(1000000);
                _orderService.ChangeOrderStatus(subject, orderStatus);
                
                _purchaseOrderRepository.Save(subject);
            }
        }
    }
}
