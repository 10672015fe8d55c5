using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions.Payments.Common
{
    public static class Extensions
    {
        public static int ToCents(this decimal amount)
        {
            return Convert.ToInt32(Decimal.Round(amount, 2) * 100);
        }

        public static int ToCents(this decimal? amount)
        {
            return (amount ?? 0).ToCents();
        }

        public static string FullCustomerName(this OrderAddress address)
        {
            return string.Format("{0} {1}", address.FirstName, address.LastName);
        }

        public static string AddressLines(this OrderAddress address) 
        {
            return address.Line1 + (string.IsNullOrEmpty(address.Line2) ? "" : ", " + address.Line2);
        }

        /// <summary>
        /// Appends the purchaseOrderGuid as a query string parameter
        /// to the Uri.
        /// </summary>
        /// <example>
        /// ?orderGuid=e2e22945-cbf3-403b-b644-5a4e2700fe93
        /// </example>
        /// <param name="uri"></param>
        /// <param name="purchaseOrder"></param>
        /// <returns></returns>
        public static Uri AddOrderGuidParameter(this Uri uri, PurchaseOrder purchaseOrder)
        {
            return AddQueryStringParameter(uri, "orderGuid", purchaseOrder.OrderGuid.ToString());
        }

        /// <summary>
        /// Adds a query string parameter to the Uri. The method does not URL
        /// encodes the uri so if there is whitespace, '/' or similar, these
        /// values should be URL encoded first. 
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Uri AddQueryStringParameter(this Uri uri, string key, string value)
        {
            var url = uri.ToString();
          
          return new Uri(string.Format("{0}{1}{2}={3}", url, url.Contains("?") ? "&" : "?", key, value));
        }
    }
}
