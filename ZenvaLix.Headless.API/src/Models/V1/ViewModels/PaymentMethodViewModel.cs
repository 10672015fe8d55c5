/*
 * Payment method as listed under a shipping method. Its id, name, fee percent and per-price-group
 * fees are required; the display name, image URL and properties are optional.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PaymentMethodViewModel
    {
        public string DisplayName { get; set; }
        [Required]
        public decimal FeePercent { get; set; }
        [Required]
        public IReadOnlyCollection<FeeViewModel> Fees { get; set; }
        [Required]
        public Guid Id { get; set; }
        public string ImageUrl { get; set; }
        [Required]
        public string Name { get; set; }
        public IReadOnlyCollection<PaymentMethodPropertyViewModel> PaymentMethodProperties { get; set; }
    }
}
