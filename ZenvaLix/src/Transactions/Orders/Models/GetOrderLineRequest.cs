namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// One line of one order.
    /// </summary>
    public class GetOrderLineRequest
    {
        public Guid OrderGuid { get; set; }

        public Guid OrderLineGuid { get; set; }
    }
}
