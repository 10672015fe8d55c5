/*
 * Basket lookup result: the purchase order and whether it is new.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Pipelines.GetBasket
{
    public class GetBasketResponse
    {
        public PurchaseOrder PurchaseOrder { get; set; }

        public bool PurchaseOrderIsNew { get; set; }
    }
}
