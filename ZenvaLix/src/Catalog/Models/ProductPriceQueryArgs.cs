/*
 * Lists the products and price groups to fetch prices for.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Neither list is initialized here, so both are null until assigned.
    /// </summary>
    public class ProductPriceQueryArgs
    {
        public IList<Guid> ProductGuids { get; set; }

        public IList<Guid> PriceGroupGuids { get; set; }
    }
}
