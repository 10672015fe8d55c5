/*
 * A target entity that is tested against a whole PurchaseOrder.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Targets
{
    public interface IPurchaseOrderTarget : ITarget, IEntity
    {
        bool IsSatisfiedBy(PurchaseOrder purchaseOrder);
    }
}
