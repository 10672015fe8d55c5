/*
 * Builds the request-payment URL for a Payment; extra query string parameters are optional and
 * default to null.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Web
{
    public interface IRequestPaymentUrl
    {
        string GetRequestPaymentUrl(Payment payment, IDictionary<string, string> additionalQueryStringParams = null);
    }
}
