/*
 * Basket after properties are deleted; Success defaults to false.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Domain
{
    public class DeleteBasketPropertiesOutput
    {
        public bool Success { get; set; } = false;
        public PurchaseOrder Basket { get; set; }
    }
}
