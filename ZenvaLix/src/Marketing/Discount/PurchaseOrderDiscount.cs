/*
 * Empty AbstractDiscount subtype sitting beside ProductDiscount in the discount hierarchy.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Discount
{
    public class PurchaseOrderDiscount : AbstractDiscount 
    { }
}
