/*
 * Holds one purchase order, given at construction and rejected with ArgumentNullException when
 * null, and saves the basket by passing Save straight to that order.
 */
using System;

namespace ZenvaLix.EntitiesV2
{
    [Serializable]
    public class Basket
    {
        public PurchaseOrder PurchaseOrder { get; protected set; }

        public Basket(PurchaseOrder purchaseOrder)
        {
            if (purchaseOrder == null) throw new ArgumentNullException("purchaseOrder");
            PurchaseOrder = purchaseOrder;
        }

        public void Save()
        {
            PurchaseOrder.Save();
        }
    }
}
