/*
 * Payment method service that treats a payment as settled as soon as it is requested.
 * RequestPayment creates the payment if needed, marks it Acquired, and runs the post-processing
 * pipeline, throwing PipelineException on error. Acquiring returns the payment unchanged, and
 * cancelling only sets the Cancelled status. As an IRequireRedirect, it supplies the configured
 * AcceptUrl, made absolute, as the page to send the customer to.
 */
using System.Configuration;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Web;

namespace ZenvaLix.Transactions.Payments
{

    public class DefaultPaymentMethodService : AbstractPaymentMethodService, IRequireRedirect
    {
        [Mandatory]
        public IAbsoluteUrlService AbsoluteUrlService { get; set; }

        public override Payment RequestPayment(PaymentRequest request)
        {
            // A request built without a payment gets one from CreatePayment. The new payment is
            // stored back on the request, so later code and the pipeline see it.
            if(request.Payment == null)
            {
                request.Payment = CreatePayment(request);
            }

            var payment = request.Payment;
            payment.PaymentStatus = PaymentStatus.Get((int)PaymentStatusCode.Acquired);

            var purchaseOrder = request.Payment.PurchaseOrder;

            // The status is set before the pipeline runs, so pipeline tasks see the payment as
            // Acquired.
            if (ExecutePostProcessingPipeline(payment) == Pipelines.PipelineExecutionResult.Error)
            {
                throw new Pipelines.PipelineException("Error while executing post processing pipeline. PurchaseOrder {0}. PaymentId {1}.".FormatWith(purchaseOrder.OrderNumber, payment.PaymentId));
            }

            return payment;
        }

        public override Payment AcquirePayment(Payment paymentToAcquire)
        {
            // This method does not actually do anything, but it is present to keep things
            // consistent and so you know it is possible to manipulate it here.
            return paymentToAcquire;
        }

        public override Payment CancelPayment(Payment paymentToCancel)
        {
            paymentToCancel.PaymentStatus = PaymentStatus.Get((int)PaymentStatusCode.Cancelled);

            return paymentToCancel;
        }

        public string GetRedirectUrl(Payment payment)
        {
            dynamic dynamicPaymentMethod = payment.PaymentMethod.DynamicProperty<string>();
            dynamic redirectUrl = dynamicPaymentMethod.AcceptUrl;

            // AcceptUrl is read from the payment method's dynamic properties. A null, empty or
            // whitespace value throws instead of producing a redirect.
            if (string.IsNullOrWhiteSpace(redirectUrl))
            {
                throw new ConfigurationErrorsException("No RedirectUrl (absolute or relative) has been configured for DefaultPaymentMethodService. Please configure one under settings/paymentmethods/defaultpaymentmethodservice in the Zenvalix backoffice. Thanks in advance.");
            }

            return AbsoluteUrlService.GetAbsoluteUrl(redirectUrl.ToString());
        }
    }
}
