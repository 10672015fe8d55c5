/*
 * Basket after properties are updated; Success defaults to false.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Domain
{
    public class UpdateBasketPropertiesOutput
    {
        public bool Success { get; set; } = false;
        public PurchaseOrder Basket { get; set; }
    }
}
