using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing
{

    /// <summary>
    /// Applies awards to the order and returns it.
    /// </summary>
    public interface IDiscountService
    {
        /// <summary>
        /// Calculates discounts that are applicable given a purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        PurchaseOrder ApplyAwards(PurchaseOrder purchaseOrder);
    }
}
