/*
 * Wraps one purchase order and hands saving to it. The constructor refuses a null order, so a
 * newly built basket always has one to save.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Entities
{
    /// <summary>
    /// Basket object wrapping a purchase order.
    /// </summary>
    [System.Serializable]
    public class Basket
    {
        public PurchaseOrder PurchaseOrder { get; protected set; }

        public Basket(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder == null) throw new System.ArgumentNullException("purchaseOrder");

            PurchaseOrder = purchaseOrder;
        }

        /// <summary>
        /// Saving goes only through the wrapped order's own Save.
        /// </summary>
        public void Save()
        {
            PurchaseOrder.Save();
        }
    }
}
