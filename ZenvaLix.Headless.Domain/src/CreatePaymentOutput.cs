/*
 * Returns the new payment's id and the URL given back for it.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class CreatePaymentOutput
    {
        public Guid PaymentId { get; set; }
        public string PaymentUrl { get; set; }
    }
}
