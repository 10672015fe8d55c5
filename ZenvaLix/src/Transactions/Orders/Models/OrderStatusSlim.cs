namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// An order status by name and Guid.
    /// </summary>
    public class OrderStatusSlim
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }
    }
}
