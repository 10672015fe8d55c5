/*
 * One page of shipping methods and the token to fetch the next.
 */
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class ShippingMethodsOutput 
    {
        public string NextPagingToken { get; set; }
        public IReadOnlyCollection<ShippingMethodOutput> ShippingMethods { get; set; }
    }
}
