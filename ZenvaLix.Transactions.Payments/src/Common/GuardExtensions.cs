/*
 * Adds guard checks to Guard that throw when a payment-processing precondition fails: no web
 * context, a missing or empty request parameter, or a payment not pending authorization. Each
 * method returns nothing and signals failure only by throwing.
 */
using System;
using System.Web;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Environment;

namespace ZenvaLix.Transactions.Payments.Common
{
    public static class GuardExtensions
    {
        public static void MissingHttpContext(this Guard guard, IWebRuntimeInspector webRuntimeInspector)
        {
            if (!webRuntimeInspector.IsWebContext())
                throw new InvalidOperationException("Processing payments requires a valid HttpContext");
        }

        public static void MissingRequestParameter(this Guard guard, string key)
        {
            // Request[key] searches the query string, form, cookies and server variables. When
            // HttpContext.Current is null, this line throws NullReferenceException instead of the
            // ArgumentException below.
            var value = HttpContext.Current.Request[key];
            if(string.IsNullOrEmpty(value))
                throw new ArgumentException(string.Format("{0} must be present in request parameters.", key));
        }
        
        public static void PaymentNotPendingAuthorization(this Guard guard, Payment payment)
        {
            if (payment.PaymentStatus.PaymentStatusId != (int)PaymentStatusCode.PendingAuthorization)
            {
                throw new InvalidOperationException(string.Format("Payment with id: {0} is not of state pending authorization. Status is: {1}", payment.PaymentId, payment.PaymentStatus.Name));
            }
        }
    }
}
