/*
 * Declares filling in a given TargetingContext and returning a context.
 */
namespace ZenvaLix.Marketing.TargetingContextAggregators
{
    public interface ITargetingContextPopulator
    {
        TargetingContext Populate(TargetingContext targetingContext);
    }
}
