using System;
using System.Linq;
using System.Web;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions.Payments
{
    /// <summary>
    /// An extractor which can extract payments where the Url contains
    /// the PaymentId or the PaymentGuid.
    /// </summary>
    public class UrlPaymentExtractor : IHttpPaymentExtractor
    {
        /// <summary>
        /// Extracts the Payment from the httpRequest.
        /// </summary>
        /// <param name="httpRequest">The HttpRequest from which to extract the Payment.</param>
        public virtual Payment Extract(HttpRequest httpRequest)
        {
            PaymentUrlInformation info = PaymentUrlInformation.ExtractInformation(httpRequest);

            Payment payment;
            if (info.PaymentId != 0)
            {
                payment = Payment.All().SingleOrDefault(x => x.PaymentId == info.PaymentId);
            }
            else
            {
                payment = Payment.All().SingleOrDefault(x => x.PaymentProperties.Any(y => y.Key == "paymentGuid" && y.Value == info.PaymentGuid));
            }

            if (payment == null)
            {
                throw new NullReferenceException(string.Format("Could not find the Payment with PaymentId: '{0}' or PaymentGuid: '{1}'.", info.PaymentId, info.PaymentGuid));
            }

            return payment;
        }
    }
}
