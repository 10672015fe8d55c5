namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// The lines to remove from one order.
    /// </summary>
    public class DeleteOrderLineRequest
    {
        public Guid OrderGuid { get; set; }

        public Guid[] OrderLinesGuids { get; set; }
    }
}
