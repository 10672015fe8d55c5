/*
 * One property value of a payment method for one culture code.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class PaymentMethodPropertyOutput
    {
        public Guid Id { get; set; }
        public string CultureCode { get; set; }
        public string Value { get; set; }
    }
}
