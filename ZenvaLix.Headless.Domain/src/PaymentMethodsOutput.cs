/*
 * One page of payment methods and the token for requesting the next.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class PaymentMethodsOutput
    {
        public string NextPagingToken { get; set; }
        public IReadOnlyCollection<PaymentMethodOutput> PaymentMethods { get; set; }
    }
}
