/*
 * Result of creating a payment: the payment's Guid and the URL string returned with it, both
 * marked required; the class is excluded from coverage.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class CreatePaymentViewModel
    {
        [Required]
        public Guid PaymentId { get; set; }
        [Required]
        public string PaymentUrl { get; set; }
    }
}
