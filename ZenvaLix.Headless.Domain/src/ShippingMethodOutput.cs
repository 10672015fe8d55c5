using System;

namespace ZenvaLix.Headless.Domain
{
    /// <summary>
    /// A shipping method of a store with its price in one price group.
    /// </summary>
    public class ShippingMethodOutput
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
    }
}
