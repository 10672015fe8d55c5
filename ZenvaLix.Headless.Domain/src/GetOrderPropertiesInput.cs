/*
 * Asks for properties of a basket; BasketId is fixed by the constructor while LineId may stay
 * null.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class GetOrderPropertiesInput
    {
        public GetOrderPropertiesInput(
            Guid basketId)
        {
            BasketId = basketId;
        }

        public Guid BasketId { get; }
        public string CultureCode { get; set; }
        public Guid? LineId { get; set; }
    }
}
