/*
 * Shipping method chosen on an order, with the payment methods that can go with it and the default
 * one.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class PurchaseOrderShippingMethodOutput
    {
        public PaymentMethodOutput DefaultPaymentMethod { get; set; }
        public IReadOnlyCollection<PaymentMethodOutput> EligiblePaymentMethods { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
