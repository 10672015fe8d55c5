using System;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// Provides support for handling callbacks to an out-of-the-box payment integration.
    /// </summary>
    public class PaymentProcessor : GenericPaymentHandler
    {
        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void ProcessRequest(HttpContext context)
        {
            try
            {
                IPaymentWindow paymentWindow;
                Payment payment;

                Execute(context, out paymentWindow, out payment);
                       
                paymentWindow.ProcessCallback(payment);
            }
            catch (Exception ex)
            {
                ObjectFactory.Instance.Resolve<ILoggingService>().Log<PaymentProcessor>(ex, context.Request.Url.OriginalString);
                throw;
            }
        }
    }
}
