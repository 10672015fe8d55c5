/*
 * Compact basket view that other basket responses embed and that the full basket view extends. Id,
 * culture code and creation date are required. Totals and amounts are nullable decimals, so each
 * can be absent on its own, and lines and custom properties are optional collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class MiniBasketViewModel
    {
        public IReadOnlyCollection<CustomPropertyViewModel> CustomProperties { get; set; }
        [Required]
        public DateTimeOffset CreatedDate { get; set; }
        [Required]
        public string CultureCode { get; set; }
        public decimal? Discount { get; set; }
        public decimal? DiscountTotal { get; set; }
        [Required]
        public Guid Id { get; set; }
        public string Note { get; set; }
        public IReadOnlyCollection<OrderLineViewModel> OrderLines { get; set; }
        public decimal? OrderTotal { get; set; }
        public decimal? PaymentTotal { get; set; }
        public decimal? ShippingTotal { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? Vat { get; set; }
    }
}
