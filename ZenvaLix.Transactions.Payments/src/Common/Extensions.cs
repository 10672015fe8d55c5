using System;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Transactions.Payments.Common
{
    public static class Extensions
    {
        public static string FullCustomerName(this OrderAddress address)
        {
            return string.Format("{0} {1}", address.FirstName, address.LastName);
        }

        /// <summary>
        /// Line2 is appended with ", " only when present, e.g. "Main St 1, Apt 2".
        /// </summary>
        public static string AddressLines(this OrderAddress address)
        {
            return address.Line1 +
                   (string.IsNullOrEmpty(address.Line2) ? "" : ", " + address.Line2);
        }

        /// <summary>
        /// Converts any amount to its cent value. (e.g. 12.34 -> 1234)
        /// Whole amounts are handled correctly. (e.g. 12 -> 1200)
        /// 
        /// So if you want the $123,456 to amount to 12345600 pass the amount as a 
        /// decimal (e.g. 123456) 
        ///
        /// This method rounds any value to two digits. (e.g. 12.3456 -> 1235)
        /// The rounding is done using ToEven strategy. http://en.wikipedia.org/wiki/Rounding#Round-to-even_method
        /// 
        /// This method will not save you for loss of precision (e.g. 3450000000000000000000000.00m.ToCents()) will overflow.
        /// </summary>
        public static int ToCents(this decimal amount)
        {
            //gateway only accepts ints as cents.
            return Convert.ToInt32(decimal.Round(amount, 2)*100);
        }

        /// <summary>
        /// A null amount becomes 0 cents.
        /// </summary>
        public static int ToCents(this decimal? amount)
        {
            return amount.GetValueOrDefault().ToCents();
        }

        public static Uri AddOrderGuidParameter(this Uri uri, PurchaseOrder purchaseOrder)
        {
            return uri.AddQueryStringParameter("orderGuid", purchaseOrder.OrderGuid.ToString());
        }

        public static Uri AddQueryStringParameter(this Uri uri, string key, string value)
        {
            var queryString = uri.ToString();
            return new Uri(string.Format("{0}{1}{2}={3}", queryString, queryString.Contains("?") ? "&" : "?", key, value));
        }
    }
}
