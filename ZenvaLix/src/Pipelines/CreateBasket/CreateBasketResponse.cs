/*
 * Result of the create-basket pipeline, holding the resulting purchase order.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.CreateBasket
{
    public class CreateBasketResponse
    {
        public PurchaseOrder PurchaseOrder { get; set; }
    }
}
