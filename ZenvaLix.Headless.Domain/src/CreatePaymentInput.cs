/*
 * Names the basket, payment method, price group and store for starting a payment, carrying both
 * the int LegacyStoreId and the Guid StoreId, plus culture and Domain.
 */
using System;
using System.Globalization;

namespace ZenvaLix.Headless.Domain
{
    public class CreatePaymentInput
    {
        public Guid BasketId { get; set; }
        public CultureInfo CultureInfo { get; set; }
        public string Domain { get; set; }
        public int LegacyStoreId { get; set; }
        public Guid PaymentMethodId { get; set; }
        public Guid PriceGroupId { get; set; }
        public Guid StoreId { get; set; }
    }
}
