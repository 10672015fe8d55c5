using System;
using ZenvaLix.Marketing.Models;

namespace ZenvaLix.Marketing.Impl
{
    /// <summary>
    /// Order line discounts that name one product each, or every product with an empty SKU.
    /// </summary>
    public static class DiscountSpecificOrderLineService
    {
        /// <summary>
        /// The choice standing for every product: a discount row with an empty SKU.
        /// </summary>
        public static ProductOrderLine Any => new ProductOrderLine
        {
            Guid = Guid.Empty,
            Sku = string.Empty,
            VariantSku = string.Empty,
            Name = "Any",
            Label = "Any"
        };
    }
}
