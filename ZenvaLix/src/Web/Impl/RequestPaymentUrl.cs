/*
 * Builds the relative payment request URL from the payment method id and the payment's
 * "paymentGuid" value, and optionally adds a query string built from a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web.Impl
{
    public class RequestPaymentUrl : IRequestPaymentUrl
    {
        public virtual string GetRequestPaymentUrl(Payment payment, IDictionary<string, string> additionalQueryStringParams = null)
        {
            if (payment == null) throw new ArgumentNullException("payment");

            string url = CreateRedirectUrl(payment);

            // A non-null but empty dictionary still adds the "?" with nothing after it.
            if (additionalQueryStringParams != null)
            {
                string queryString = CreateQueryString(additionalQueryStringParams, url);
                url = $"{url}?{queryString}";
            }
            // The whole URL is lower-cased, including the encoded query values, so "?Ref=AB"
            // becomes "?ref=ab".
            return url.ToLower();
        }

        protected virtual string CreateRedirectUrl(Payment payment)
        {
            return $"/{payment.PaymentMethod.PaymentMethodId}/{payment["paymentGuid"]}/paymentrequest.axd";
        }

        protected virtual string CreateQueryString(IDictionary<string, string> additionalQueryStringParams, string redirectUrl)
        {
            // Entries with a null or empty key are dropped, and an empty value leaves the key
            // alone. For example {a:"1", b:""} gives "a=1&b".
            List<string> keyValues = additionalQueryStringParams.Where(x => string.IsNullOrEmpty(x.Key) == false)
                .Select(x => WebUtility.UrlEncode(x.Key) + (string.IsNullOrEmpty(x.Value) ? "" : "="  + WebUtility.UrlEncode(x.Value))).ToList();

            return string.Join("&", keyValues);
        }
    }
}
