/*
 * Fee amount for one price group, as listed under a payment method.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class FeeViewModel
    {
        [Required]
        public decimal Amount { get; set; }
        [Required]
        public Guid PriceGroupId { get; set; }
    }
}
