namespace ZenvaLix.Transactions.PaymentMethods.Models
{
    using System.Globalization;

    /// <summary>
    /// A page of payment methods, optionally narrowed by a search term on name or Guid.
    /// </summary>
    public class GetManyPaymentMethodsRequest
    {
        public CultureInfo CultureInfo { get; set; }

        public int Start { get; set; }

        public int Limit { get; set; }

        public string SearchTerm { get; set; }
    }
}
