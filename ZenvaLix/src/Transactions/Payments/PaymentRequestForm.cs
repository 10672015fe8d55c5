/*
 * HTTP handler that resolves a payment from the request and writes the page its payment method
 * service renders for it. Execute finds the payment method and its service and extracts the
 * payment. When the query string has requestpayments=true, it requests the payment first and may
 * redirect. It then requires the service to be an IPaymentWindow. ProcessRequest logs any
 * exception with the request URL and rethrows it.
 */
using System;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Transactions.Payments
{
    public class PaymentRequestForm : GenericPaymentHandler
    {
        public ILoggingService LoggingService { get; set; }

        public override void ProcessRequest(HttpContext context)
        {
            try
            {
                Payment payment;
                IPaymentWindow paymentWindow;
                Execute(context, out paymentWindow, out payment);

                var tableSnippet = paymentWindow.RenderPage(new PaymentRequest(payment.PurchaseOrder, payment));

                context.Response.Write(tableSnippet);
            }
            catch (Exception ex)
            {
                // Logs through a freshly resolved ILoggingService rather than the LoggingService
                // property.
                ObjectFactory.Instance.Resolve<ILoggingService>().Log<PaymentRequestForm>(ex, context.Request.Url.OriginalString);
                throw;
            }
        }

        public PaymentRequestForm(ILoggingService loggingService)
        {
            LoggingService = loggingService;
        }

        public PaymentRequestForm()
            : this(ObjectFactory.Instance.Resolve<ILoggingService>())
        {
        }

        public override void Execute(HttpContext context, out IPaymentWindow paymentWindow, out Payment payment)
        {
            var paymentMethod = ExtractPaymentMethod(context.Request);
            
            var paymentMethodService = paymentMethod.GetPaymentMethodService();

            if (paymentMethodService == null)
            {
                throw new NullReferenceException(string.Format("{0}", typeof(IPaymentMethodService).Name));
            }

            var paymentExtractor = new UrlPaymentExtractor();

            payment = paymentExtractor.Extract(context.Request);

            if (payment == null)
            {
                throw new NullReferenceException(string.Format("{0} could not extract Payment for {1}.", typeof(UrlPaymentExtractor).Name, paymentMethodService.GetType().Name));
            }

            //request payments
            var requestPaymentsValue = context.Request.QueryString["requestpayments"];
            // The comparison is case-insensitive because of ToLower, so "True" counts. A missing
            // parameter or any other value skips the request step.
            if (!string.IsNullOrWhiteSpace(requestPaymentsValue) && requestPaymentsValue.ToLower() == "true")
            {
                paymentMethodService.RequestPayment(new PaymentRequest(payment.PurchaseOrder, payment));

                var requireRedirect = paymentMethodService as IRequireRedirect;
                if (requireRedirect != null)
                {
                    // Redirect with endResponse set to true ends the request here, so a
                    // redirecting service never reaches the IPaymentWindow check.
                    HttpContext.Current.Response.Redirect(requireRedirect.GetRedirectUrl(payment), true);
                }
            }

            // Every path that gets this far must render a page, so any service that is not a
            // payment window fails here.
            paymentWindow = paymentMethodService as IPaymentWindow;
            if (paymentWindow == null)
            {
                throw new InvalidOperationException(string.Format("PaymentMethod does not implement {0}.", typeof(IPaymentWindow).Name));
            }
        }
    }
}
