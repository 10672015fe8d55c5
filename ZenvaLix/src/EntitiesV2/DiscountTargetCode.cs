/*
 * Sets whether a discount targets the unit price (0) or the order line total (1).
 */
namespace ZenvaLix.EntitiesV2
{
    public enum DiscountTargetCode
    {
        UnitPrice = 0,
        OrderLineTotal = 1
    }
}
