/*
 * Returns the basket after a property is added; Success defaults to false.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Headless.Domain
{
    public class AddBasketOrderPropertyOutput
    {
        public PurchaseOrder Basket { get; set; }
        public bool Success { get; set; } = false;
    }
}
