/*
 * Empty abstract base that ProductDiscount and PurchaseOrderDiscount both derive from.
 */
using ZenvaLix.Entities;

namespace ZenvaLix.Marketing.Discount
{
    public abstract class AbstractDiscount
    {
    }
}
