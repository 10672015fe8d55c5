/*
 * A payment method property value with its Guid id and its culture code.
 */
using System;

namespace ZenvaLix.Headless.API.Models.V1.ViewModels
{
    public class PaymentMethodPropertyViewModel
    {
        public Guid Id { get; set; }
        public string CultureCode { get; set; }
        public string Value { get; set; }
    }
}
