/*
 * Extension methods on Guard that check payment preconditions and throw when a check fails. They
 * require a web runtime to be present, a named request parameter to be non-empty, and a payment to
 * still be pending authorization. None of them returns a value; callers invoke them before
 * processing.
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
            // The HttpRequest indexer searches the query string, form, cookies and server
            // variables. A missing key and an empty value both fail the check.
            if (string.IsNullOrEmpty(HttpContext.Current.Request[key]))
                throw new ArgumentException(string.Format("{0} must be present in request parameters.", key));
        }

        public static void PaymentNotPendingAuthorization(this Guard guard, Payment payment)
        {
            if (payment.PaymentStatus.PaymentStatusId != (int) PaymentStatusCode.PendingAuthorization)
                throw new InvalidOperationException(string.Format("Payment with id: {0} is not of state pending authorization. Status is: {1}", payment.PaymentId, payment.PaymentStatus.Name));
        }
    }
}
