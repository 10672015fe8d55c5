namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// A page of one kind of an order's parts (lines, discounts, shipments, audits, payments),
    /// optionally narrowed by a search term.
    /// </summary>
    public class GetOrderResourceRequest
    {
        public Guid OrderGuid { get; set; }

        public int StartAt { get; set; }

        public int Limit { get; set; }

        public string SearchTerm { get; set; }
    }
}
