/*
 * Parses a payment reference from the second-last segment of a request path. An integer becomes
 * PaymentId, and anything else is kept as PaymentGuid, leaving the other property at its default.
 * Instances come only from ExtractInformation, because both constructors are private.
 */
using System;
using System.Web;

namespace ZenvaLix.Transactions.Payments
{
    public class PaymentUrlInformation
    {
        public override string ToString()
        {
            return string.Format("PaymentId: {0}", PaymentId);
        }

        public int PaymentId { get; private set; }
        public string PaymentGuid { get; private set; }

        private PaymentUrlInformation(int paymentId)
        {
            PaymentId = paymentId;
        }

        private PaymentUrlInformation(string paymentGuid)
        {
            PaymentGuid = paymentGuid;
        }

        public static PaymentUrlInformation ExtractInformation(HttpRequest request)
        {
            var urlElements = request.Url.AbsolutePath.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);

            const string errorMessage = "HttpRequest does not contain at least 2 subdirectories in the URL.";
            // The path needs more than two non-empty segments. For example, "/a/5/b" splits into
            // [a, 5, b] and yields PaymentId 5, while "/5/b" throws.
            if (urlElements.Length <= 2) throw new ArgumentException(errorMessage, "request");

            var secondLastUrlElement = urlElements[urlElements.Length - 2];
            int paymentId;
            return int.TryParse(secondLastUrlElement, out paymentId)
                       ? new PaymentUrlInformation(paymentId)
                       : new PaymentUrlInformation(secondLastUrlElement);
        }
    }
}
