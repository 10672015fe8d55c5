/*
 * A target entity that is tested against a single OrderLine.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Targets
{
    public interface IOrderLineTarget : ITarget, IEntity
    {
        bool IsSatisfiedBy(OrderLine orderLine);
    }

}
