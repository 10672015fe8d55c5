/*
 * One basket or order line with its price, quantity, discounts, VAT and per-line properties.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class OrderLineOutput
    {
        public decimal Discount { get; set; }
        public IReadOnlyCollection<DiscountOutput> Discounts { get; set; }
        public Guid Id { get; set; }
        public decimal Price { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public string Sku { get; set; }
        /// <summary>
        /// PriceGroupId and ProductCatalogId are strings here, not Guids as in the input types.
        /// </summary>
        public string PriceGroupId { get; set; }
        public string ProductCatalogId { get; set; }
        /// <summary>
        /// Total and UnitDiscount are nullable, while Price, Discount, Vat and VatRate are plain
        /// decimals.
        /// </summary>
        public decimal? Total { get; set; }
        public decimal? UnitDiscount { get; set; }
        public string VariantSku { get; set; }
        public decimal Vat { get; set; }
        public decimal VatRate { get; set; }
        public IReadOnlyCollection<OrderPropertyOutput> OrderLineProperties { get; set; }
    }
}
