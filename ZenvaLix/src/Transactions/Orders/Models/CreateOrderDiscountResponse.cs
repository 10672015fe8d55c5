namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// The Guid of the order discount created.
    /// </summary>
    public class CreateOrderDiscountResponse
    {
        public Guid OrderDiscountGuid { get; set; }
    }
}
