namespace ZenvaLix.Transactions.Orders.Models
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A new order in a store with a status and a billing currency. An OrderNumber of "(auto)"
    /// takes the next number of the store's order number series.
    /// </summary>
    public class CreateOrderRequest
    {
        public string OrderNumber { get; set; }

        public Guid Store { get; set; }

        public Guid OrderStatus { get; set; }

        public Guid Currency { get; set; }

        public CultureInfo Culture { get; set; }
    }
}
