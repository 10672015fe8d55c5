/*
 * Input bag for a product price calculation; UnitPrice and Quantity are nullable, so either can be
 * left unset.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog.Models
{
    public partial class ProductPriceCalculationArgs
    {
        public Product Product { get; set; }
        public PriceGroup PriceGroup { get; set; }
        public IList<OrderLine> OrderLines { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? Quantity { get; set; }

        public updateUnitPriceInPipeline UpdateUnitPriceInPipeline { get; set; }

        /// <summary>
        /// Callback signature that receives a computed result; the UpdateUnitPriceInPipeline
        /// property holds one.
        /// </summary>
        public delegate void updateUnitPriceInPipeline(ProductPriceCalculationResult result);
    }
}
