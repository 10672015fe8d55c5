/*
 * A payment method as offered to callers, with a percentage fee, fixed fees per price group and
 * culture-specific property values.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class PaymentMethodOutput 
    {
        public string DisplayName { get; set; }
        public decimal FeePercent { get; set; }
        public IReadOnlyCollection<FeeOutput> Fees { get; set; }
        public Guid Id { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public IReadOnlyCollection<PaymentMethodPropertyOutput> PaymentMethodProperties { get; set; }
    }
}
