/*
 * Builds an absolute callback URL for a payment. The input URL is checked first, and the literal
 * "(auto)" becomes a default relative path. The {paymentmethodid} and {paymentid} markers are
 * filled from the payment, and the absolute URL service then adds the root and its own markers.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Web.Impl
{
    public class CallbackUrl : ICallbackUrl
    {
        protected readonly IAbsoluteUrlService AbsoluteUrlService;

        public CallbackUrl(IAbsoluteUrlService absoluteUrlService)
        {
            AbsoluteUrlService = absoluteUrlService;
        }

        public string GetCallbackUrl(string url, Payment payment)
        {
            Guard.Against.NullOrEmptyUrl(url);

            // The match is exact and case-sensitive, so "(Auto)" is treated as an ordinary URL.
            if (url == "(auto)")
            {
                url = ConstructRelativeUrlForPayment(payment);
            }

            url = url.Replace("{paymentmethodid}", GetPaymentMethodId(payment));
            url = url.Replace("{paymentid}", GetPaymentId(payment));

            return AbsoluteUrlService.GetAbsoluteUrl(url);
        }

        protected virtual string GetPaymentMethodId(Payment payment)
        {
            return payment.PaymentMethod.PaymentMethodId.ToString();
        }

        protected virtual string GetPaymentId(Payment payment)
        {
            return payment.PaymentId.ToString();
        }

        /// <summary>
        /// For example, payment method 3 with payment 42 gives "/3/42/PaymentProcessor.axd".
        /// </summary>
        protected virtual string ConstructRelativeUrlForPayment(Payment payment)
        {
            return string.Format("/{0}/{1}/PaymentProcessor.axd", payment.PaymentMethod.PaymentMethodId, payment.PaymentId);
        }
    }
}
