namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// Guid and order number of the order created.
    /// </summary>
    public class CreateOrderResponse
    {
        public Guid Guid { get; set; }

        public string OrderNumber { get; set; }
    }
}
