namespace ZenvaLix.Transactions.Orders.Models
{
    using System;

    /// <summary>
    /// A price group lines can be added to an order in.
    /// </summary>
    public class PriceGroup
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }
    }
}
