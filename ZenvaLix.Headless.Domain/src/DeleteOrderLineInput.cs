/*
 * Request to remove one line from a basket.
 */
using System;

namespace ZenvaLix.Headless.Domain
{
    public class DeleteOrderLineInput
    {
        /// <summary>
        /// BasketId and LineId can be set only here, so both are fixed once built; culture and
        /// price group stay settable.
        /// </summary>
        public DeleteOrderLineInput(
            Guid basketId,
            Guid lineId)
        {
            BasketId = basketId;
            LineId = lineId;
        }

        public Guid BasketId { get; }
        public string CultureCode { get; set; }
        public Guid LineId { get; }
        public Guid PriceGroupId { get; set; }
    }
}
