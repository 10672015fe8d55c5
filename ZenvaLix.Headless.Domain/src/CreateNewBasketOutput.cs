/*
 * Returns only the Guid of the newly created basket.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class CreateNewBasketOutput
    {
        public Guid BasketId { get; set; }
    }
}
