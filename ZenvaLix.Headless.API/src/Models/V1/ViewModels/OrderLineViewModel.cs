/*
 * One basket or order line with product identity, quantity, price and tax. Discount, Price, Vat,
 * VatRate, Quantity, Sku, Id and ProductName are required non-null values. Total and UnitDiscount
 * are nullable, and VariantSku, the catalog and price group ids, discounts and custom properties
 * are optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class OrderLineViewModel
    {
        [Required]
        public decimal Discount { get; set; }
        public IReadOnlyCollection<DiscountViewModel> Discounts { get; set; }
        [Required]
        public string Id { get; set; }
        [Required]
        public decimal Price { get; set; }
        public string PriceGroupId { get; set; }
        public string ProductCatalogId { get; set; }
        [Required]
        public string ProductName { get; set; }
        [Required]
        public int Quantity { get; set; }
        [Required]
        public string Sku { get; set; }
        public decimal? Total { get; set; }
        public decimal? UnitDiscount { get; set; }
        public string VariantSku { get; set; }
        [Required]
        public decimal Vat { get; set; }
        [Required]
        public decimal VatRate { get; set; }

        public IReadOnlyCollection<CustomPropertyViewModel> CustomProperties { get; set; }
    }
}
