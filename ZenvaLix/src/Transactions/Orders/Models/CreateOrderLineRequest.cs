namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// Products to add to one order, one line each, priced in the given price group.
    /// </summary>
    public class CreateOrderLineRequest
    {
        public Guid OrderGuid { get; set; }

        public Guid[] ProductGuids { get; set; }

        public Guid PriceGroupGuid { get; set; }
    }
}
