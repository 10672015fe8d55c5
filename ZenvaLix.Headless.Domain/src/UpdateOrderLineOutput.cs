/*
 * Basket after a line is updated; Success defaults to false.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Domain
{
    public class UpdateOrderLineOutput
    {
        public bool Success { get; set; } = false;
        public PurchaseOrder Basket { get; set; }
    }
}
