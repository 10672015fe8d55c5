/*
 * Lists the products and price groups a price calculation covers.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public partial class ProductPriceCalculationArgs
    {
        public IList<Guid> ProductGuids { get; set; }

        public IList<Guid> PriceGroupGuids { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add GUIDs directly.
        /// </summary>
        public ProductPriceCalculationArgs()
        {
            this.ProductGuids = new List<Guid>();
            this.PriceGroupGuids = new List<Guid>();
        }
    }
}
