namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// The Guid of the audit entry created.
    /// </summary>
    public class CreateOrderAuditResponse
    {
        public Guid AuditGuid { get; set; }
    }
}
