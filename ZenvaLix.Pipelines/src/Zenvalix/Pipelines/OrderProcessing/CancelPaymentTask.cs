/*
 * Cancels a purchase order's payments whose status ID is 10000002 or 10000003 through each payment
 * method's service, saves each result, and may then set the order to status 1000000.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.OrderProcessing
{
	public class CancelPaymentTask : IPipelineTask<PurchaseOrder>
	{
		public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
		{
			// ToList fixes the selection once, so the lazy filter is not re-run after cancellation
			// changes statuses.
			var paymentsProcessed =
				GetPaymentsForCancellation(purchaseOrder).ToList();

			foreach (var payment in paymentsProcessed)
			{
                var paymentService = payment.PaymentMethod.GetPaymentMethodService();
			    // Throwing here leaves earlier payments in this loop already cancelled and saved.
			    if (paymentService == null)
			        throw new System.NullReferenceException("IPaymentMethodService cannot be null.");

                var paymentProcessedWithPaymentService = paymentService.CancelPayment(payment);

			    paymentProcessedWithPaymentService.Save();
			}

			SetPurchaseOrderStatus(purchaseOrder, paymentsProcessed);

			return PipelineExecutionResult.Success;
		}

		protected virtual IEnumerable<Payment> GetPaymentsForCancellation(PurchaseOrder subject)
		{
			return subject.Payments.Where(x => x.PaymentStatus.PaymentStatusId == 10000002 ||
			                                    x.PaymentStatus.PaymentStatusId == 10000003);
		}

		protected virtual void SetPurchaseOrderStatus(PurchaseOrder subject, IList<Payment> paymentsProcessed)
		{
			// Checks the list's payment objects, not those CancelPayment returned; an empty list
			// passes All, leaving the order unchanged.
			if (!paymentsProcessed.All(
				x => x.PaymentStatus.PaymentStatusId == 10000004 ||
				     x.PaymentStatus.PaymentStatusId == 10000005))
			{
				var orderService = new Transactions.OrderService();
				var orderStatus = OrderStatus.Get(1000000);
				orderService.ChangeOrderStatus(subject, orderStatus);

				subject.Save();
			}
		}
	}
}
