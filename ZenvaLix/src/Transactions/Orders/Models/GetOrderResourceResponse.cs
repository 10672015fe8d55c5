namespace ZenvaLix.Transactions.Orders.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// A page of an order's parts with two counts (see each reader for which is filtered) and,
    /// where amounts are shown, the order's currency.
    /// </summary>
    public class GetOrderResourceResponse<T>
    {
        public IReadOnlyCollection<T> Items { get; set; }

        public int TotalCount { get; set; }

        public int ResultCount { get; set; }

        public string CurrencyISOCode { get; set; }
    }
}
