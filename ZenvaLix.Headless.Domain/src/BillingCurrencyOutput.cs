/*
 * Currency of a basket or order, with an integer ExchangeRate and ISO code.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class BillingCurrencyOutput
    {
        public int ExchangeRate { get; set; }
        public Guid Id { get; set; }
        public string IsoCode { get; set; }
    }
}
