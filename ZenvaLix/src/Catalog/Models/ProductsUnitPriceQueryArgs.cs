namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Unit prices of the given products in the given price groups. A MinimumQuantity of 0 asks for
    /// every quantity tier.
    /// </summary>
    public class ProductsUnitPriceQueryArgs
    {
        public IList<Guid> ProductGuids { get; set; }

        public IList<Guid> PriceGroupGuids { get; set; }

        public int MinimumQuantity { get; set; }
    }
}
