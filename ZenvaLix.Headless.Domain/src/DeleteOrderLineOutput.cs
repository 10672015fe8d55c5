/*
 * Basket after a line is deleted; Success defaults to false.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Domain
{
    public class DeleteOrderLineOutput
    {
        public bool Success { get; set; } = false;
        public PurchaseOrder Basket { get; set; }
    }
}
