/*
 * A target entity that decides whether a TargetingContext satisfies it.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Targets
{
    public interface IDisplayTarget : ITarget, IEntity
    {
        bool IsSatisfiedBy(TargetingContext targetingContext);
    }
}
