namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// The discounts to remove from one order.
    /// </summary>
    public class DeleteDiscountRequest
    {
        public Guid OrderGuid { get; set; }

        public Guid[] DiscountGuids { get; set; }
    }
}
