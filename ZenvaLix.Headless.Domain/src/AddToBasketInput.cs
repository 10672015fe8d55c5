/*
 * Request to put a product, picked by Sku and an optional VariantSku, into a basket in a given
 * catalog, culture and price group.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class AddToBasketInput
    {
        /// <summary>
        /// Defaults to true, so a caller must set false on purpose.
        /// </summary>
        public bool AddToExistingOrderLine { get; set; } = true;
        public Guid BasketId { get; set; }
        public Guid CatalogGuid { get; set; }
        public string CultureCode { get; set; }
        /// <summary>
        /// Nullable, so a missing price can be told apart from a price of zero.
        /// </summary>
        public decimal? Price { get; set; }
        public Guid PriceGroupId { get; set; }
        public IReadOnlyCollection<KeyValuePair<string, string>> Properties { get; set; }
        public int Quantity { get; set; }
        public string Sku { get; set; }
        public string VariantSku { get; set; }
    }
}
