namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// A free-text note for an order's audit trail.
    /// </summary>
    public class CreateOrderAuditRequest
    {
        public Guid OrderGuid { get; set; }

        public string Message { get; set; }
    }
}
