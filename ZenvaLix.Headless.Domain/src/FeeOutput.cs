/*
 * A fee amount tied to one price group by its id.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class FeeOutput
    {
        public decimal Amount { get; set; }
        public Guid PriceGroupId { get; set; }
    }
}
