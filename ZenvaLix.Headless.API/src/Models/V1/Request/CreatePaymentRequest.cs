/*
 * Payment-creation request that types its basket, payment method and price group ids as Guid,
 * where other requests use strings, and marks no field required.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZenvaLix.Headless.API.Models.V1.Request
{
    [ExcludeFromCodeCoverage]
    public class CreatePaymentRequest
    {
        public Guid BasketId { get; set; }
        public string CultureCode { get; set; }
        public Guid PaymentMethodId { get; set; }
        public Guid PriceGroupId { get; set; }
    }
}
